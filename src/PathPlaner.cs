/*
 * Gives a role a path-finding front end. Each request drops any running search, maps the role's
 * local position to the closest navigation node, and creates either a Dijkstra search toward the
 * nearest other-camp role or an A* search toward the node closest to a given point. The planner
 * then registers itself with NavSystem. Each CycleOnce call advances the search one step, updates
 * CurrentResult, and on FOUND copies the finished path into CurrentPath.
 */
using echo.common.graph;
using UnityEngine;

public class PathPlaner
{
    private Role m_owner;

    private MapSystem m_mapSystem;

    private IGraph<NavGraphNode, NavGraphEdge> m_navGraph;

    private NavSystem m_navSystem;

    private IHeuristice<NavGraphNode, NavGraphEdge> m_heuristice;


    private BaseTimeSliced<NavGraphEdge> m_currentSearch;

    private Vector3 m_destinationPos;

    public Vector3 Destination
    {
        get => m_destinationPos;
        set => m_destinationPos = value;
    }

    public SmoothPathsType SmoothPathsType { get; set; }

    public SearchResult CurrentResult { get; private set; }

    public System.Collections.Generic.LinkedList<PathEdge> CurrentPath { get; private set; }

    public PathPlaner(Role owner)
    {
        m_owner = owner;
        m_mapSystem = BattleMono.GetSystem<MapSystem>();
        m_navSystem = BattleMono.GetSystem<NavSystem>();
        m_navGraph = m_mapSystem.NavGraph;
        m_heuristice = HeuristiceEuclid<NavGraphNode, NavGraphEdge>.Instance;
    }

    private void GetReadyForNewSearch()
    {
        // The previous search and its registration are dropped so that only the new request is
        // active, and CurrentResult goes back to INCOMPLETE.
        m_navSystem.UnRegister(this);
        m_currentSearch = null;
        CurrentResult = SearchResult.INCOMPLETE;
    }

    private int GetClosestNodeToPosition(Vector3 pos)
    {
        return m_mapSystem.GetClosestNodeIndex(pos);
    }

    public bool RequestPathToEnemy(eCamp camp)
    {
        GetReadyForNewSearch();
        int indexA = GetClosestNodeToPosition(m_owner.Model.transform.localPosition);

        // A negative index means no node was found for the position; the request fails, leaving
        // the planner unregistered with no search.
        if (indexA < 0)
        {
            return false;
        }

        // The camp passed in is treated as the searcher's own camp, since the Dijkstra search
        // stops at roles of other camps.
        m_currentSearch = new DijkstraTimeSliced<NavGraphNode, NavGraphEdge>(m_navGraph, indexA, camp);

        m_navSystem.Register(this);
        return true;
    }

    public bool RequestPathToPostion(Vector3 targetPos)
    {
        GetReadyForNewSearch();
        // The destination is stored before the node lookups, so it changes even when the request
        // fails.
        m_destinationPos = targetPos;
        int indexA = GetClosestNodeToPosition(m_owner.Model.transform.localPosition);
        if (indexA < 0)
        {
            return false;
        }

        int indexB = GetClosestNodeToPosition(targetPos);
        if (indexB < 0)
        {
            return false;
        }

        // A* runs between nodes, so the path ends at the node nearest targetPos, not at targetPos
        // itself.
        m_currentSearch = new AStarTimeSliced<NavGraphNode, NavGraphEdge>(m_navGraph, indexA, indexB, m_heuristice);

        m_navSystem.Register(this);
        return true;
    }

    public System.Collections.Generic.LinkedList<PathEdge> GetPath()
    {
        System.Collections.Generic.LinkedList<PathEdge> path = null;
        if (m_currentSearch != null)
        {
            path = m_currentSearch.GetPathAsPathEdges();
        }
        return path;
    }

    public SearchResult CycleOnce()
    {
        if (m_currentSearch != null)
        {
            SearchResult result = m_currentSearch.CycleOnce();
            if (result == SearchResult.FOUND)
            {
                // The path is built only on FOUND; on NOT_FOUND, CurrentPath keeps whatever an
                // earlier search set.
                CurrentPath = GetPath();
            }
            CurrentResult = result;
            return result;
        }
        // With no search running, INCOMPLETE is reported.
        CurrentResult = SearchResult.INCOMPLETE;
        return SearchResult.INCOMPLETE;
    }

    private Vector3 GetNavGraphNodePosition(int index)
    {
        return m_navGraph.GetNode(index).Position;
    }
}
