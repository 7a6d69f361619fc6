/*
 * Directed map edge that takes a fresh index from a static counter on each construction, including
 * clones.
 */
using echo.common.graph;
using UnityEngine;

public class MapEdge : GraphEdge
{
    private static int s_nextIndex = 0;

    public int Index { get; set; }

    public MapEdge(int from, int to, float cost = 1)
    {
        From = from;
        To = to;
        Cost = cost;
        Index = s_nextIndex++;
    }

    public override object Clone()
    {
        return new MapEdge(From, To, Cost);
    }
}
