/// <summary>
/// Picks the path search algorithm, with values 0 and 1 set explicitly so the numbers stay stable.
/// </summary>
public enum SearchType
{
    ASTAR = 0,
    DIJKSTRA = 1,
}
