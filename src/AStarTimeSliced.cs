/*
 * Runs an A* search over a navigation graph one node expansion per call, so the work can be spread
 * across many calls. CycleOnce pops the node with the lowest f-cost from an indexed priority queue
 * built on the shared m_fCosts array. It records the edge that reached that node in the shortest
 * path tree and relaxes the node's outgoing edges into the frontier. After CycleOnce returns
 * FOUND, GetCostToTarget and the two path methods read the stored costs and walk the tree back
 * from the target to the source.
 */
using System.Collections.Generic;
using echo.common.graph;
using echo.queue;
using UnityEngine;

public class AStarTimeSliced<N, E> : BaseTimeSliced<E>
    where E : NavGraphEdge
    where N : NavGraphNode
{

    private int m_source;
    private int m_target;
    private float[] m_gCosts;
    private float[] m_fCosts;
    private Dictionary<int, E> m_shortestPathTree;
    private Dictionary<int, E> m_searchFrontier;
    private IndexedPriorityQueue m_queue;
    private IHeuristice<N, E> m_heuristice;
    private IGraph<N, E> m_graph;

    public AStarTimeSliced(IGraph<N, E> graph, int source, int target, IHeuristice<N, E> heuristice) : base(SearchType.ASTAR)
    {
        m_source = source;
        m_target = target;
        m_graph = graph;
        m_shortestPathTree = new Dictionary<int, E>();
        m_searchFrontier = new Dictionary<int, E>();
        m_heuristice = heuristice;
        int size = graph.NodesCount;
        m_gCosts = new float[size];
        m_fCosts = new float[size];

        // The queue is given m_fCosts rather than separate priorities, and each node's cost is
        // written into that array before Insert or ChangePriority is called for it.
        m_queue = new IndexedPriorityQueue(m_fCosts);
        m_queue.Insert(m_source);
    }

    public override SearchResult CycleOnce()
    {
        if (m_queue.IsEmtpy())
        {
            return SearchResult.NOT_FOUND;
        }

        int next = m_queue.Pop();

        // The source has no frontier entry, so it never gets a tree edge; this is also why the
        // path walks stop at m_source.
        if (m_searchFrontier.ContainsKey(next))
        {
            m_shortestPathTree[next] = m_searchFrontier[next];
        }

        if (next == m_target)
        {
            return SearchResult.FOUND;
        }

        foreach (E edge in m_graph.GetEdgesByNode(next))
        {
            // A neighbour whose node has non-null ExtraInfo is skipped unless it is the target
            // itself.
            if(edge.To == m_target || m_graph.GetNode(edge.To).ExtraInfo == null)
            {
                // An edge into the target is only followed when the node at edge.From has null
                // ExtraInfo.
                if (edge.To != m_target || m_graph.GetNode(edge.From).ExtraInfo == null)
                {
                    float hCost = m_heuristice.Calculate(m_graph, m_target, edge.To);

                    float gCost = m_gCosts[next] + edge.Cost;

                    // The first time a node is reached, its costs are stored and it is queued. For
                    // example, g(next)=3 plus edge cost 2 gives g=5, and with h=4 that gives f=9.
                    if (!m_searchFrontier.ContainsKey(edge.To))
                    {
                        m_fCosts[edge.To] = hCost + gCost;
                        m_gCosts[edge.To] = gCost;
                        m_queue.Insert(edge.To);
                        m_searchFrontier.Add(edge.To, edge);
                    }

                    else if (gCost + hCost < m_fCosts[edge.To] && !m_shortestPathTree.ContainsKey(edge.To))
                    {
                        // A cheaper route replaces the costs and edge only while the node is still
                        // outside the tree. For example, a stored f=9 against a new g=4 and h=4
                        // gives f=8, so the node is updated and re-sorted in the queue.
                        m_fCosts[edge.To] = hCost + gCost;
                        m_gCosts[edge.To] = gCost;
                        m_queue.ChangePriority(edge.To);
                        m_searchFrontier[edge.To] = edge;
                    }
                }
            }
        }
        return SearchResult.INCOMPLETE;
    }

    public override float GetCostToTarget()
    {
        // This is only meaningful after FOUND; before that the target's entry is still 0 or a
        // frontier estimate.
        return m_gCosts[m_target];
    }

    public override System.Collections.Generic.LinkedList<PathEdge> GetPathAsPathEdges()
    {
        System.Collections.Generic.LinkedList<PathEdge> path = new System.Collections.Generic.LinkedList<PathEdge>();

        if (m_target < 0)
        {
            return path;
        }

        int nd = m_target;

        // The walk follows predecessor edges backward and prepends each one, so the list runs from
        // source to target. If the target never entered the tree, the list stays empty.
        while (nd != m_source && m_shortestPathTree.ContainsKey(nd))
        {
            path.AddFirst(new PathEdge(m_graph.GetNode(m_shortestPathTree[nd].From).Position, m_graph.GetNode(m_shortestPathTree[nd].To).Position, m_shortestPathTree[nd].Cost));
            nd = m_shortestPathTree[nd].From;
        }

        return path;
    }

    public override List<int> GetPathToTarget()
    {
        List<int> path = new List<int>();

        int nd = m_target;

        path.Add(nd);

        // Indices are added target first, so the list runs from target back to source. If the
        // target is not in the tree, the list holds only the target.
        while (nd != m_source && m_shortestPathTree.ContainsKey(nd))
        {
            nd = m_shortestPathTree[nd].From;
            path.Add(nd);
        }
        return path;
    }

}
