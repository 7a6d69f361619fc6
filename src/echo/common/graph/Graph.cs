/*
 * Provides A* path search over an IGraph with two distance heuristics, and builds an all-pairs
 * cost matrix by running Dijkstra from each node. AStar keeps per-node f and g cost arrays and a
 * priority queue that reads its priorities from the f array. It also keeps two edge maps: one for
 * nodes discovered so far, and one for nodes already taken off the queue, from which the path is
 * traced back.
 */
using System;
using System.Collections.Generic;
using echo.queue;
using UnityEngine;


namespace echo.common.graph
{
    public class GraphUtils<N, E>
        where N : NavGraphNode
        where E : GraphEdge
    {
        //欧几里得距离，A*启发函数
        public static readonly HeuristicFunc euclid = (graph, index1, index2) =>
        {
            return Vector3.Distance(graph.GetNode(index1).Position, graph.GetNode(index2).Position);
        };

        //曼哈顿距离，A*启发函数
        public static readonly HeuristicFunc manhattan = (graph, index1, index2) =>
        {
            // Sums only the x and y differences, so the z coordinate is ignored.
            return Mathf.Abs(graph.GetNode(index1).Position.x - graph.GetNode(index2).Position.x) + Mathf.Abs(graph.GetNode(index1).Position.y - graph.GetNode(index2).Position.y);
        };

        public static bool AStar(IGraph<N, E> graph, int source, int target, out List<N> path)
        {
            // Defaults to the straight-line heuristic.
            return AStar(graph, source, target, euclid, out path);
        }

        public static bool AStar(IGraph<N, E> graph, int source, int target, HeuristicFunc heuristic, out List<N> path)
        {
            int nodeNum = graph.NodesCount;

            float[] fCost = new float[nodeNum];     //消费函数
            float[] gCost = new float[nodeNum];     //实际函数

            //A*优先队列
            IndexedPriorityQueue queue = new IndexedPriorityQueue(fCost);       
            //Path树，<节点，到达该节点的边>
            Dictionary<int, E> SpanningTree = new Dictionary<int, E>();
            //搜索过的路径树里的节点
            Dictionary<int, E> SearchFrontier = new Dictionary<int, E>();

            // The queue orders node indices by fCost, so a node's cost must be written before
            // Insert or ChangePriority. The source keeps a g cost of 0 from array initialization.
            queue.Insert(source);
            while (!queue.IsEmtpy())
            {
                int node = queue.Pop();
                // When a node is popped, the best edge found for it becomes final in SpanningTree.
                // The source has no entry.
                if (SearchFrontier.ContainsKey(node))
                {
                    SpanningTree[node] = SearchFrontier[node];
                }
                if (node == target)
                {
                    // The path is built from target back to source by following each edge's From.
                    // It is therefore in reverse order, with the target first and the source last.
                    path = new List<N>();
                    int temp = target;
                    path.Add(graph.GetNode(temp));
                    while (temp != source && SpanningTree.ContainsKey(temp))
                    {
                        temp = SpanningTree[temp].From;
                        path.Add(graph.GetNode(temp));
                    }
                    return true;
                }

                foreach (E edge in graph.GetEdgesByNode(node))
                {
                    // fh estimates the remaining cost from the neighbour to the target. gh is the
                    // cost of reaching the neighbour through the current node; for example, a g of
                    // 3 plus an edge cost of 2 gives 5.
                    float fh = heuristic(graph, target, edge.To);
                    float gh = (gCost[node] + edge.Cost);
                    //如果是没找过路，直接加入路径树
                    if (!SearchFrontier.ContainsKey(edge.To))
                    {
                        fCost[edge.To] = fh + gh;
                        gCost[edge.To] = gh;
                        queue.Insert(edge.To);
                        SearchFrontier.Add(edge.To, edge);
                    }
                    //找过是更小的路径
                    else if ((gh < gCost[edge.To]) && !SpanningTree.ContainsKey(edge.To))
                    {
                        fCost[edge.To] = fh + gh;
                        gCost[edge.To] = gh;
                        queue.ChangePriority(edge.To);

                        //更新Path里对应的路径节点
                        SearchFrontier[edge.To] = edge;
                    }
                }
            }

            // Reached when the queue empties without the target being popped, meaning the target
            // is unreachable from source.
            path = null;
            return false;   
        }

        public delegate float HeuristicFunc(IGraph<N, E> graph, int index1, int index2);
    }

    public class CostTable
    {
        public static float[,] GetCostTabel<N, E>(IGraph<N, E> graph) 
            where N : NavGraphNode
            where E : GraphEdge
        {
            // The row is the start node's Index and the column is the destination index, so each
            // node's Index must lie in 0..NodesCount-1.
            float[,] CostTabel = new float[graph.NodesCount, graph.NodesCount];

            //用Dijkstra算法对所有节点进行一次两两换乘的消费评估
            Dijkstra<N, E> dijkstra = new Dijkstra<N, E>(graph);
            foreach (N node in graph.Nodes)
            {
                // Runs one search per node with no particular target, then copies its
                // CostToThisNode array into that node's row.
                dijkstra.DijkstraSearch(node.Index, GraphNode.INVALID_NODE_INDEX);
                for (int i = 0; i < dijkstra.CostToThisNode.Length; ++i)
                {
                    CostTabel[node.Index, i] = dijkstra.CostToThisNode[i];
                }
            }

            return CostTabel;
        }

        public CostTable() { }
    }
}
