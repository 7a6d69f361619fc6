/*
 * Plays endless and explore runs, restarts the game and compares the state read back with tuples
 * captured before the restart, so each restart has to reload the XML saves under
 * persistentDataPath/saves. One test sets a culture whose decimal separator is a comma and checks
 * that enemy data survives the save. Another edits the base save's version number down and checks
 * that the next start drops the explore map, keeps the endless save and resets the base data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Runs and base data kept as XML saves across starts.
public class SaveRunTests
{
    /// <summary>
    /// For example, "endlessdata" gives saves/phoenix.endlessdata under persistentDataPath.
    /// </summary>
    static string SaveFile(string type) => Path.Combine(Application.persistentDataPath, "saves", "phoenix." + type);

    /// <summary>One endless round lost with an empty board; the result is saved.</summary>
    static void PlayEndlessRound()
    {
        // 150 frames let the battle scene load before the fight starts, and 120 frames let the
        // empty-board fight end.
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 150", "call PlayerStatusUI.OnClickStartFightBtn", "frames 120");
    }

    [Fact]
    public void RunsAreResumedAfterARestart()
    {
        Game.Start();
        PlayEndlessRound();
        // Taken before the restart; comparing whole tuples catches a change in any one field.
        var endless = (Endless.Data.Wave, Endless.Data.Hp, Endless.Data.Gold, Endless.Data.Exp);
        Assert.Equal(2, endless.Wave);
        Game.Restart();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 150");
        Assert.Equal(endless, (Endless.Data.Wave, Endless.Data.Hp, Endless.Data.Gold, Endless.Data.Exp));

        Game.Restart();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 150");
        // Takes a depth-0 node and then the target of its first edge, so both clicks follow a real
        // path on the map.
        MapNode first = Explore.Map.Nodes.First(n => n.Deep == 0);
        MapNode second = Explore.Map.GetNode(Explore.Map.GetEdgesByNode(first.Index).First().To);
        Explore.Click(first.Index);
        Explore.Fight();
        Explore.Click(second.Index);
        Explore.Fight();
        var map = Explore.Map.Nodes.Select(n => (n.Index, n.Deep, n.EventType, n.Unknown, n.EventInfoID, Explore.Stars(n))).ToList();
        var edges = Explore.Map.Edges.Select(e => (e.Index, e.From, e.To)).ToList();
        int hp = Endless.Data.Hp;

        Game.Restart();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 150");

        // The same map, current node, explored path and HP; the map screen marks the path.
        Assert.Equal(map, Explore.Map.Nodes.Select(n => (n.Index, n.Deep, n.EventType, n.Unknown, n.EventInfoID, Explore.Stars(n))));
        Assert.Equal(edges, Explore.Map.Edges.Select(e => (e.Index, e.From, e.To)));
        Assert.Equal(second.Index, Explore.System.CurNodeIndex);
        Assert.Equal(new[] { first.Index, second.Index }, Explore.System.ExploredNodes);
        Assert.Equal(hp, Endless.Data.Hp);
        var next = Explore.Map.GetEdgesByNode(second.Index).Select(e => e.To).ToList();
        // An icon must show the complete sprite exactly for the two explored nodes, and a
        // "_select" variant exactly for the nodes one edge past the current node.
        foreach (ExploreMapNodeItem item in UnityEngine.Object.FindObjectsOfType<ExploreMapNodeItem>())
        {
            int index = Explore.NodeOf(item).Index;
            string icon = item.iconImg.sprite.name;
            Assert.Equal(index == first.Index || index == second.Index, icon == "level_map_icon_complete03");
            Assert.Equal(next.Contains(index), icon.EndsWith("_select"));
        }
        // Play goes on from the current node.
        Explore.Click(next[0]);
        Assert.Equal(next[0], Explore.System.CurNodeIndex);
    }

    [Fact]
    public void ExploreMapSavedWhereTheDecimalSeparatorIsACommaKeepsItsEnemies()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The clone is writable, and only the decimal separator differs from the invariant
        // culture.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Explore.Begin();
            Func<IEnumerable<MapNode>, object> enemies = nodes => nodes.Where(n => n.EnemyCreateData != null).SelectMany(n => n.EnemyCreateData).Select(e => (e.Name, e.Star, e.PropertyFix, e.Position)).ToList();
            // Nodes without enemy data are skipped, and name, star, property fix and position from
            // the live map must equal those rebuilt from the saved nodes.
            Assert.Equal(enemies(Explore.Map.Nodes), enemies(Explore.Saves.Load<ExploreMapData>().nodes.Select(n => n.GetMapNode())));
        }
        finally
        {
            // Restores the culture even when an assertion throws, so later tests run under the
            // original one.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void OldVersionSaveIsDroppedAndTheEndlessRecordKept()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 150");
        Game.Restart();
        // The same version keeps the explore map.
        Assert.True(File.Exists(SaveFile("exploremapdata")));
        PlayEndlessRound();
        Assert.Equal(20, GameDataManager.Instance.BaseSaveData.endlessMaxLevel);

        // The base save as an older build (version 110) left it.
        string path = SaveFile("basegamedata");
        // Changes only the text of the version element; the rest of the base save stays as
        // written.
        File.WriteAllText(path, File.ReadAllText(path).Replace("<version>113</version>", "<version>110</version>"));
        Game.Restart();

        Assert.False(File.Exists(SaveFile("exploremapdata")));
        Assert.True(File.Exists(SaveFile("endlessdata")));
        BaseGameData base1 = GameDataManager.Instance.BaseSaveData;
        // After the old-version start, the base save carries version 113 and build 1, and its
        // endless record reads 5.
        Assert.Equal((113, 1, 5), (base1.version, base1.build, base1.endlessMaxLevel));
        Game.Restart();
        // A further restart reads the same version and record back.
        Assert.Equal((113, 5), (GameDataManager.Instance.BaseSaveData.version, GameDataManager.Instance.BaseSaveData.endlessMaxLevel));
    }
}
