using System.Collections.Generic;

namespace echo.common.graph
{
    /// <summary>
    /// Directed graph keyed by node index; removing a node leaves the other indexes as they are.
    /// </summary>
    public class DigraphGraph<N, E> : IGraph<N, E>
        where N : class, INode
        where E : class, IEdge
    {
        private SortedDictionary<int, N> m_nodes = new SortedDictionary<int, N>();

        //每个节点出发的边
        private SortedDictionary<int, List<E>> m_edges = new SortedDictionary<int, List<E>>();

        private int m_nextIndex = 0;

        public int NodesCount { get { return m_nodes.Count; } }

        public IEnumerable<N> Nodes { get { return m_nodes.Values; } }

        public IEnumerable<E> Edges
        {
            get
            {
                foreach (var list in m_edges.Values)
                {
                    foreach (var edge in list)
                    {
                        yield return edge;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the node the next index never used in this graph and returns it.
        /// </summary>
        public int AddNode(N node)
        {
            return AddNodeWithIndex(m_nextIndex, node);
        }

        /// <summary>
        /// Adds a node under a known index, as a loaded map does.
        /// </summary>
        public int AddNodeWithIndex(int index, N node)
        {
            node.Index = index;
            m_nodes.Add(index, node);
            m_edges.Add(index, new List<E>());
            if (index >= m_nextIndex)
            {
                m_nextIndex = index + 1;
            }
            return index;
        }

        /// <summary>
        /// Keeps one edge per from->to: a second edge between the same nodes is not added.
        /// </summary>
        public void AddEdge(E edge)
        {
            if (!IsEdgePresent(edge.From, edge.To))
            {
                m_edges[edge.From].Add(edge);
            }
        }

        /// <summary>
        /// Removes the node with every edge leaving or reaching it.
        /// </summary>
        public void RemoveNode(int index)
        {
            m_nodes.Remove(index);
            m_edges.Remove(index);
            foreach (var list in m_edges.Values)
            {
                list.RemoveAll(edge => edge.To == index);
            }
        }

        /// <summary>
        /// Null for an index the graph does not hold.
        /// </summary>
        public N GetNode(int index)
        {
            N node;
            m_nodes.TryGetValue(index, out node);
            return node;
        }

        /// <summary>
        /// The graph's own list of edges leaving the node, or null for an index it does not hold.
        /// </summary>
        public IEnumerable<E> GetEdgesByNode(int index)
        {
            List<E> edges;
            m_edges.TryGetValue(index, out edges);
            return edges;
        }

        /// <summary>
        /// The edges reaching the node.
        /// </summary>
        public IEnumerable<E> GetToEdgesByNode(int index)
        {
            List<E> edges = new List<E>();
            foreach (var edge in Edges)
            {
                if (edge.To == index)
                {
                    edges.Add(edge);
                }
            }
            return edges;
        }

        public E GetEdge(int from, int to)
        {
            List<E> edges;
            if (m_edges.TryGetValue(from, out edges))
            {
                return edges.Find(edge => edge.To == to);
            }
            return null;
        }

        public bool IsEdgePresent(int from, int to)
        {
            return GetEdge(from, to) != null;
        }
    }
}
