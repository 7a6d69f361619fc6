/*
 * Directed graph of MapNode and MapEdge holding the explore map.
 */
using echo.common.graph;

public class MapGraph : DigraphGraph<MapNode, MapEdge>
{
    public MapGraph()
    {
    }
}
