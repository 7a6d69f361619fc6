/*
 * Round-trips save data. An ExploreMapData is written, read and deleted through GameDataManager,
 * and a fight MapNode is turned into an ExploreMapNode and back. The first test sets
 * GAME_DATA_PATH to a temp folder when it is unset, before it takes the manager singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using echo.common.structures;
using Xunit;

// Saves written as XML and read back.
public class SaveTests
{
    [Fact]
    public void ExploreMapSaveIsReadBack()
    {
        if (Environment.GetEnvironmentVariable("GAME_DATA_PATH") == null)
        {
            // Set only when absent, so a value already in the environment wins.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "echo-save-tests"));
        }
        var saves = Singleton<GameDataManager>.Instance;
        var data = new ExploreMapData
        {
            mapUID = 42,
            chapterID = "Chapter1",
            maxDeep = 20,
            x_offset = 12.5f,
            nodes = new List<ExploreMapNode>
            {
                new ExploreMapNode { index = 3, path = 1.5f, deep = 2, type = ExploreEventTypes.Dialog, unknown = true, extraStrData = "Dialog_1" },
            },
            edges = new List<ExploreMapEdge> { new ExploreMapEdge { index = 7, from = 1, to = 3 } },
        };

        saves.Save(data);
        var read = saves.Load<ExploreMapData>();
        // Deleting right after the load leaves no save for other tests, and the final assert
        // checks that Load returns null once the file is gone.
        saves.Delete<ExploreMapData>();

        Assert.Equal(42, read.mapUID);
        Assert.Equal("Chapter1", read.chapterID);
        // 12.5 is exactly representable as a float, so exact equality holds after the XML round
        // trip.
        Assert.Equal(12.5f, read.x_offset);
        var node = Assert.Single(read.nodes);
        Assert.Equal((3, 1.5f, 2, ExploreEventTypes.Dialog, true, "Dialog_1"), (node.index, node.path, node.deep, node.type, node.unknown, node.extraStrData));
        var edge = Assert.Single(read.edges);
        Assert.Equal((7, 1, 3), (edge.index, edge.from, edge.to));
        Assert.Null(saves.Load<ExploreMapData>());
    }

    [Fact]
    public void FightNodeWithNoRewardsIsReadBack()
    {
        // The case under test is an empty rewards list rather than null, and it must come back
        // empty.
        var node = new MapNode(0, 0) { EventType = ExploreEventTypes.Fight, Rewards = new List<BattleItem>() };
        node.EnemyCreateData = new List<EnemyCreateData> { new EnemyCreateData { Name = "Knight", Star = 1, PropertyFix = 1, Position = 3 } };

        MapNode read = new ExploreMapNode(node).GetMapNode();

        Assert.Equal(("Knight", 3), (Assert.Single(read.EnemyCreateData).Name, read.EnemyCreateData[0].Position));
        Assert.Empty(read.Rewards);
    }
}
