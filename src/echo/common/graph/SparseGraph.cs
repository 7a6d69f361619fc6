using System.Collections.Generic;

namespace echo.common.graph
{
    /// <summary>
    /// Undirected graph whose node indexes are 0 to NodesCount-1 in the order the nodes were added,
    /// so callers may size arrays by NodesCount.
    /// </summary>
    public class SparseGraph<N, E> : IGraph<N, E>
        where N : INode
        where E : IEdge
    {
        private List<N> m_nodes = new List<N>();

        //每个节点出发的边
        private List<List<E>> m_edges = new List<List<E>>();

        public int NodesCount { get { return m_nodes.Count; } }

        public IEnumerable<N> Nodes { get { return m_nodes; } }

        public IEnumerable<E> Edges
        {
            get
            {
                foreach (var list in m_edges)
                {
                    foreach (var edge in list)
                    {
                        yield return edge;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the node the next index and returns it.
        /// </summary>
        public int AddNode(N node)
        {
            node.Index = m_nodes.Count;
            m_nodes.Add(node);
            m_edges.Add(new List<E>());
            return node.Index;
        }

        /// <summary>
        /// Also adds the reverse edge, so units can walk each link both ways.
        /// </summary>
        public void AddEdge(E edge)
        {
            m_edges[edge.From].Add(edge);

            E reverse = (E)edge.Clone();
            reverse.From = edge.To;
            reverse.To = edge.From;
            m_edges[reverse.From].Add(reverse);
        }

        public N GetNode(int index)
        {
            return m_nodes[index];
        }

        public IEnumerable<E> GetEdgesByNode(int index)
        {
            return m_edges[index];
        }
    }
}
