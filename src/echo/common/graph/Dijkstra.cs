using System.Collections.Generic;
using echo.queue;

namespace echo.common.graph
{
    /// <summary>
    /// Dijkstra search over a graph whose node indexes are 0 to NodesCount-1.
    /// </summary>
    public class Dijkstra<N, E>
        where N : INode
        where E : IEdge
    {
        private IGraph<N, E> m_graph;

        /// <summary>
        /// Cheapest cost from the last source to each node; nodes never reached stay 0.
        /// </summary>
        public float[] CostToThisNode { get; private set; }

        public Dijkstra(IGraph<N, E> graph)
        {
            m_graph = graph;
        }

        /// <summary>
        /// Stops once target is settled; INVALID_NODE_INDEX searches every node.
        /// </summary>
        public void DijkstraSearch(int source, int target)
        {
            CostToThisNode = new float[m_graph.NodesCount];
            //已找到最短路径的节点
            HashSet<int> shortestPathTree = new HashSet<int>();
            //已搜索过的节点
            HashSet<int> searchFrontier = new HashSet<int>();

            IndexedPriorityQueue queue = new IndexedPriorityQueue(CostToThisNode);
            queue.Insert(source);
            searchFrontier.Add(source);
            while (!queue.IsEmtpy())
            {
                int node = queue.Pop();
                shortestPathTree.Add(node);
                if (node == target)
                {
                    return;
                }

                foreach (E edge in m_graph.GetEdgesByNode(node))
                {
                    float newCost = CostToThisNode[node] + edge.Cost;
                    if (!searchFrontier.Contains(edge.To))
                    {
                        CostToThisNode[edge.To] = newCost;
                        queue.Insert(edge.To);
                        searchFrontier.Add(edge.To);
                    }
                    //找到更小的路径
                    else if (newCost < CostToThisNode[edge.To] && !shortestPathTree.Contains(edge.To))
                    {
                        CostToThisNode[edge.To] = newCost;
                        queue.ChangePriority(edge.To);
                    }
                }
            }
        }
    }
}
