/*
 * Defines searches that advance in steps. CycleOnce does one step and reports a SearchResult, and
 * the cost and path getters are read once a search has finished. The search type is fixed at
 * construction.
 */
using echo.common.graph;
using System.Collections.Generic;

public abstract class BaseTimeSliced<E> where E : IEdge
{
    private SearchType m_searchType;

    public SearchType SearchType => m_searchType;

    public BaseTimeSliced(SearchType type)
    {
        m_searchType = type;
    }

    public abstract SearchResult CycleOnce();

    public abstract float GetCostToTarget();

    public abstract List<int> GetPathToTarget();

    public abstract System.Collections.Generic.LinkedList<PathEdge> GetPathAsPathEdges();
}
