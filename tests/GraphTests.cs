/*
 * Tests the engine's graph code through its public calls. It covers A*, both direct and
 * time-sliced, on a five-node nav graph and on the battle map, plus the all-pairs cost table, a
 * Dijkstra search for the nearest role of another camp, node cloning, and node removal from the
 * explore map's directed graph. The small graph's cheapest routes cost less than routes reached
 * earlier, so the assertions hold only if a search keeps the best cost rather than the first hit.
 * One test boots the game to see a role's path planner finish within a frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using echo.common.graph;
using UnityEngine;
using Xunit;

// Path-finding on a small nav graph, and the explore map's directed graph.
public class GraphTests
{
    // 0 (0,0) -6- 1 (1,0) -1- 2 (2,0);  0 -2- 3 (1,1) -2- 2;  0 -10- 2;  4 (5,5) has no edge.
    // Each link is added once and walked both ways. The cheapest 0..2 route is 0-3-2 (4), found
    // after the direct edge (10); the cheapest 0..1 route is 0-3-2-1 (5), found after 0-1 (6).
    static SparseGraph<NavGraphNode, NavGraphEdge> SmallGraph()
    {
        var graph = new SparseGraph<NavGraphNode, NavGraphEdge>();
        foreach (var pos in new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0), new Vector3(5, 5, 0) })
        {
            graph.AddNode(new NavGraphNode(pos));
        }
        graph.AddEdge(new NavGraphEdge(0, 1, 6));
        graph.AddEdge(new NavGraphEdge(1, 2, 1));
        graph.AddEdge(new NavGraphEdge(0, 3, 2));
        graph.AddEdge(new NavGraphEdge(3, 2, 2));
        graph.AddEdge(new NavGraphEdge(0, 2, 10));
        return graph;
    }

    /// <summary>
    /// Calls CycleOnce until the search reports anything but INCOMPLETE and returns that result, so
    /// FOUND or NOT_FOUND. A search that never finishes would loop here forever.
    /// </summary>
    static SearchResult Run(BaseTimeSliced<NavGraphEdge> search)
    {
        SearchResult result;
        do { result = search.CycleOnce(); } while (result == SearchResult.INCOMPLETE);
        return result;
    }

    [Fact]
    public void AStarTakesTheCheapestRouteWithEitherHeuristic()
    {
        var graph = SmallGraph();
        List<NavGraphNode> path;

        Assert.True(GraphUtils<NavGraphNode, NavGraphEdge>.AStar(graph, 0, 2, out path));
        // The path comes back target first: the route 0-3-2 is listed as 2, 3, 0.
        Assert.Equal(new[] { 2, 3, 0 }, path.Select(n => n.Index));
        Assert.True(GraphUtils<NavGraphNode, NavGraphEdge>.AStar(graph, 2, 0, GraphUtils<NavGraphNode, NavGraphEdge>.manhattan, out path));
        Assert.Equal(new[] { 0, 3, 2 }, path.Select(n => n.Index));
        // Node 4 has no edge, so AStar returns false and leaves the out path null.
        Assert.False(GraphUtils<NavGraphNode, NavGraphEdge>.AStar(graph, 0, 4, out path));
        Assert.Null(path);
    }

    [Fact]
    public void CostTableHoldsTheCheapestCostOfEveryPair()
    {
        float[,] table = CostTable.GetCostTabel(SmallGraph());

        // Links are walked both ways, so the table is symmetric. For example, 1..3 costs 3 by
        // going 1-2 (1) and then 2-3 (2).
        Assert.Equal(4f, table[0, 2]);
        Assert.Equal(4f, table[2, 0]);
        Assert.Equal(5f, table[0, 1]);
        Assert.Equal(3f, table[1, 3]);
        Assert.Equal(0f, table[3, 3]);
    }

    [Fact]
    public void TimeSlicedAStarCrossesTheBattleMapStepByStep()
    {
        // The battle map: 12 x 6 nodes at (x, 0, z), straight links cost 1 and diagonals sqrt 2.
        var map = new MapSystem();
        map.SetupMap();
        var graph = map.NavGraph;
        int from = map.GetClosestNodeIndex(new Vector3(0, 0, 0));
        int to = map.GetClosestNodeIndex(new Vector3(11, 0, 5));
        var euclid = new AStarTimeSliced<NavGraphNode, NavGraphEdge>(graph, from, to, HeuristiceEuclid<NavGraphNode, NavGraphEdge>.Instance);
        var manhattan = new AStarTimeSliced<NavGraphNode, NavGraphEdge>(graph, to, from, HeuristiceManhattan<NavGraphNode, NavGraphEdge>.Instance);

        // One cycle does not finish the search, which shows each call advances it by a single
        // step.
        Assert.Equal(SearchResult.INCOMPLETE, euclid.CycleOnce());
        Assert.Equal(SearchResult.FOUND, Run(euclid));
        Assert.Equal(SearchResult.FOUND, Run(manhattan));
        // From (0,0,0) to (11,0,5) the route is 5 diagonal steps and 6 straight ones, which is 6 +
        // 5·1.4142 ≈ 13.071.
        float cheapest = 6 + 5 * Mathf.Sqrt(2);
        Assert.Equal(cheapest, euclid.GetCostToTarget(), 4);
        Assert.Equal(cheapest, manhattan.GetCostToTarget(), 4);
        var edges = euclid.GetPathAsPathEdges().ToList();
        // 6 straight edges plus 5 diagonal ones make 11 edges.
        Assert.Equal(11, edges.Count);
        Assert.Equal(new Vector3(0, 0, 0), edges[0].Source);
        Assert.Equal(new Vector3(11, 0, 5), edges[10].Target);
        // Zip pairs each edge with the one before it, so every edge must start where the previous
        // one ended.
        Assert.All(edges.Skip(1).Zip(edges), pair => Assert.Equal(pair.Second.Target, pair.First.Source));
    }

    [Fact]
    public void PathPlanerLeadsARoleOnTheShortestPathToAPosition()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
        Role enemy = BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles[0];
        // An enemy slot: column x 7..11 and row z 0..5, so the cheapest way to (0, 0, 0) is z
        // diagonal steps and x - z straight ones.
        Vector3 from = enemy.Model.transform.localPosition;
        // Rounding snaps the model's position to the node grid so it can be compared with edge
        // endpoints.
        float x = Mathf.Round(from.x), z = Mathf.Round(from.z);

        // The request only queues a search, so the result stays INCOMPLETE until the battle
        // systems run a frame.
        Assert.True(enemy.PathPlaner.RequestPathToPostion(new Vector3(0, 0, 0)));
        Assert.Equal(SearchResult.INCOMPLETE, enemy.PathPlaner.CurrentResult);
        Game.Run("frames 1");

        // NavSystem stepped the A* search to its end within the frame.
        Assert.Equal(SearchResult.FOUND, enemy.PathPlaner.CurrentResult);
        Assert.Equal(0, BattleMono.GetSystem<NavSystem>().GetNumActiveSearches());
        var edges = enemy.PathPlaner.CurrentPath.ToList();
        Assert.Equal(new Vector3(x, 0, z), edges[0].Source);
        Assert.Equal(new Vector3(0, 0, 0), edges.Last().Target);
        // The route has z diagonal edges plus x − z straight ones, x edges in all. For example,
        // from (9,0,3) that is 3 diagonals and 6 straight edges: 9 edges costing 6 + 3√2.
        Assert.Equal(x, edges.Count);
        Assert.Equal(x - z + z * Mathf.Sqrt(2), edges.Sum(e => e.Cost), 4);
    }

    [Fact]
    public void UnreachableTargetGivesNotFound()
    {
        var graph = SmallGraph();

        Assert.Equal(SearchResult.NOT_FOUND, Run(new AStarTimeSliced<NavGraphNode, NavGraphEdge>(graph, 0, 4, HeuristiceEuclid<NavGraphNode, NavGraphEdge>.Instance)));
        // No role of another camp on the graph.
        Assert.Equal(SearchResult.NOT_FOUND, Run(new DijkstraTimeSliced<NavGraphNode, NavGraphEdge>(graph, 0, eCamp.Player)));
    }

    [Fact]
    public void ClonedNavNodeKeepsItsPositionAndExtraInfo()
    {
        NavGraphNode node = SmallGraph().GetNode(3);
        node.ExtraInfo = "x";

        // IsType checks the exact runtime type, so Clone must return a NavGraphNode and not some
        // other subtype.
        var copy = Assert.IsType<NavGraphNode>(node.Clone());
        Assert.Equal((3, new Vector3(1, 1, 0), (object)"x"), (copy.Index, copy.Position, copy.ExtraInfo));
    }

    [Fact]
    public void DijkstraStopsAtTheNearestEnemyByPathCost()
    {
        var graph = SmallGraph();
        graph.GetNode(1).ExtraInfo = RoleOf(eCamp.Monster);   // cost 5 away
        graph.GetNode(2).ExtraInfo = RoleOf(eCamp.Monster);   // cost 4 away
        // The search starts at node 0 for the Player camp. Node 2 must win at cost 4 over node 1
        // at cost 5, even though node 1 has a direct edge to node 0.
        var search = new DijkstraTimeSliced<NavGraphNode, NavGraphEdge>(graph, 0, eCamp.Player);

        Assert.Equal(SearchResult.FOUND, Run(search));
        // As with A*, the path is listed from the target back to the source.
        Assert.Equal(new List<int> { 2, 3, 0 }, search.GetPathToTarget());
        Assert.Equal(4f, search.GetCostToTarget());
    }

    static Role RoleOf(eCamp camp)
    {
        // A bare role: a real one needs a running battle, only its camp matters here.
        var role = (Role)RuntimeHelpers.GetUninitializedObject(typeof(Role));
        role.Camp = camp;
        return role;
    }

    [Fact]
    public void MapGraphRemoveNodeDropsItsEdges()
    {
        var map = new MapGraph();
        for (int i = 0; i < 4; i++)
        {
            map.AddNode(new MapNode(0, i));
        }
        map.AddEdge(new MapEdge(0, 1));
        map.AddEdge(new MapEdge(1, 2));
        map.AddEdge(new MapEdge(0, 2));
        map.AddEdge(new MapEdge(2, 3));

        // Removing node 1 must also drop edges 0-1 and 1-2, leaving only 0-2 and 2-3.
        map.RemoveNode(1);

        Assert.Null(map.GetNode(1));
        Assert.Equal(new[] { 0, 2, 3 }, map.Nodes.Select(n => n.Index));
        Assert.Equal(new[] { (0, 2), (2, 3) }, map.Edges.Select(e => (e.From, e.To)));
        // Node 0 keeps just its outgoing edge to 2.
        Assert.Single(map.GetEdgesByNode(0) as List<MapEdge>);
        // GetToEdgesByNode lists edges arriving at a node. Only the one from 0 is left, because
        // node 1 is gone.
        Assert.Equal(new[] { 0 }, map.GetToEdgesByNode(2).Select(e => e.From));
        Assert.False(map.IsEdgePresent(0, 1));
        // A removed node's edge list reads as null rather than empty.
        Assert.Null(map.GetEdgesByNode(1));
    }
}
