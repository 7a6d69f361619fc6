/*
 * Runs a Dijkstra search one node expansion per call, stopping at the first popped node whose
 * ExtraInfo is a Role from a camp other than m_camp. Costs from the source live in
 * m_costToThisNode, which the indexed priority queue was built with. Edges that reached settled
 * nodes are kept in a shortest path tree. Once FOUND, m_target holds that node, and the cost and
 * path methods walk the tree back to the source.
 */
using System.Collections.Generic;
using echo.common.graph;
using echo.queue;

public class DijkstraTimeSliced<N, E> : BaseTimeSliced<E> 
    where E : NavGraphEdge
    where N : NavGraphNode
{
    private int m_source;

    private int m_target;

    /// <summary>
    /// This is the searcher's camp: roles of this camp block expansion, and roles of any other camp
    /// end the search.
    /// </summary>
    private eCamp m_camp;

    private float[] m_costToThisNode;

    private Dictionary<int, E> m_shortestPathTree;

    private Dictionary<int, E> m_searchFrontier;

    private IndexedPriorityQueue m_queue;

    private IGraph<N, E> m_graph;

    public DijkstraTimeSliced(IGraph<N, E> graph, int source, eCamp camp) : base(SearchType.DIJKSTRA)
    {
        m_source = source;
        m_camp = camp;
        m_graph = graph;
        m_shortestPathTree = new Dictionary<int, E>();
        m_searchFrontier = new Dictionary<int, E>();
        int size = graph.NodesCount;
        m_costToThisNode = new float[size];

        m_queue = new IndexedPriorityQueue(m_costToThisNode);
        m_queue.Insert(m_source);
    }

    public override SearchResult CycleOnce()
    {
        if (m_queue.IsEmtpy())
        {
            return SearchResult.NOT_FOUND;
        }

        int nextIndex = m_queue.Pop();

        if (m_searchFrontier.ContainsKey(nextIndex))
        {
            m_shortestPathTree[nextIndex] = m_searchFrontier[nextIndex];
        }

        // The check is made when a node is popped rather than when it is discovered, so the enemy
        // found is the one with the lowest path cost. A source node that already holds an enemy
        // role is found at once.
        Role role = m_graph.GetNode(nextIndex).ExtraInfo as Role;

        if (role != null && role.Camp != m_camp)
        {
            m_target = nextIndex;
            return SearchResult.FOUND;
        }

        foreach (E edge in m_graph.GetEdgesByNode(nextIndex))
        {
            Role r = m_graph.GetNode(edge.To).ExtraInfo as Role;
            // Nodes holding a same-camp role are never entered; empty nodes and enemy nodes are.
            if (r == null || r.Camp != m_camp)
            {
                float newCost = m_costToThisNode[nextIndex] + edge.Cost;

                // For example, a cost of 2 at nextIndex plus an edge cost of 1.5 gives the
                // neighbour a cost of 3.5.
                if (!m_searchFrontier.ContainsKey(edge.To))
                {
                    m_costToThisNode[edge.To] = newCost;
                    m_queue.Insert(edge.To);
                    m_searchFrontier.Add(edge.To, edge);
                }

                else if (newCost < m_costToThisNode[edge.To] && !m_shortestPathTree.ContainsKey(edge.To))
                {
                    // A shorter route replaces the stored cost and edge only while the node is
                    // unsettled; for example, 3.5 drops to 3 through another edge, and the queue
                    // is re-sorted.
                    m_costToThisNode[edge.To] = newCost;
                    m_queue.ChangePriority(edge.To);
                    m_searchFrontier[edge.To] = edge;
                }
            }
            
        }

        return SearchResult.INCOMPLETE;
    }

    public override float GetCostToTarget()
    {
        // m_target is only assigned on FOUND and stays 0 until then.
        return m_costToThisNode[m_target];
    }

    public override System.Collections.Generic.LinkedList<PathEdge> GetPathAsPathEdges()
    {
        System.Collections.Generic.LinkedList<PathEdge> path = new System.Collections.Generic.LinkedList<PathEdge>();

        if (m_target < 0)
        {
            return path;
        }

        int nd = m_target;

        // The walk prepends edges from the target back to the source, so the list runs in travel
        // order; it is empty if the target never entered the tree.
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

        // Indices run from target back to source; the list holds only the target when it has no
        // tree edge.
        while (nd != m_source && m_shortestPathTree.ContainsKey(nd))
        {
            nd = m_shortestPathTree[nd].From;
            path.Add(nd);
        }
        return path;
    }

}
