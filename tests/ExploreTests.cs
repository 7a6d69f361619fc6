using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using echo.common.structures;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives explore mode as a player: reads the map the game generated, clicks nodes, fights with an
/// empty board (lost at once), chooses, buys.
/// </summary>
static class Explore
{
    public static ExploreSystem System => BattleMono.GetSystem<ExploreSystem>();
    public static ExploreBattleLogic Logic => (ExploreBattleLogic)BattleMono.GetSystem<BaseBattleLogic>();
    public static MapGraph Map => System.MapCreator.MapGraph;
    public static GameDataManager Saves => Singleton<GameDataManager>.Instance;

    public static void Begin()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 150");
    }

    public static MapNode NodeOf(ExploreMapNodeItem item)
    {
        return (MapNode)typeof(ExploreMapNodeItem).GetField("m_curNode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
    }

    /// <summary>What the node's icon button on the map does.</summary>
    public static void Click(int node)
    {
        int k = Array.FindIndex(Object.FindObjectsOfType<ExploreMapNodeItem>(), item => NodeOf(item).Index == node);
        Game.Run("call ExploreMapNodeItem#" + k + ".OnClickNode", "frames 60");
    }

    /// <summary>Start the fight with an empty board: lost at once, the map returns 2.5 s later.</summary>
    public static void Fight()
    {
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 120");
    }

    /// <summary>Start a fight with roles on the board and wait until the map returns.</summary>
    public static void FightUntilTheMapReturns()
    {
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn");
        for (int i = 0; i < 50 && !UIManager.GetUI<ExploreMapUI>().Frame.gameObject.activeSelf; i++)
        {
            Game.Run("frames 30");
        }
    }

    public static int Stars(MapNode node)
    {
        return node.EventType == ExploreEventTypes.Fight ? node.EnemyCreateData.Sum(e => e.Star) : 0;
    }

    /// <summary>Every route from a start node to the end node.</summary>
    public static IEnumerable<List<MapNode>> Routes(MapNode from = null)
    {
        if (from == null)
        {
            return Map.Nodes.Where(n => n.Deep == 0).ToList().SelectMany(n => Routes(n));
        }
        var next = Map.GetEdgesByNode(from.Index).Select(e => Map.GetNode(e.To)).ToList();
        if (next.Count == 0)
        {
            return new[] { new List<MapNode> { from } };
        }
        return next.SelectMany(n => Routes(n)).Select(r => r.Prepend(from).ToList());
    }

    public static ExploreData Data => (ExploreData)typeof(ExploreBattleLogic).GetField("m_exploreData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Logic);

    /// <summary>Indexed by BaseParameters: coin, HP, income, interest, exp.</summary>
    public static int[] Stats()
    {
        BattleData d = Logic.BattleData;
        return new[] { 0, d.Gold, d.Hp, Data.income, Data.interest, d.Exp };
    }

    /// <summary>A parameter change as the game applies it: HP stays in 1..30, nothing below 0.</summary>
    public static int[] Applied(int[] stats, int type, int value)
    {
        int[] result = (int[])stats.Clone();
        result[type] = type == (int)BaseParameters.HP ? Mathf.Clamp(stats[type] + value, 1, 30) : Mathf.Max(0, stats[type] + value);
        return result;
    }

    public static int RoleCount()
    {
        GridSystem grids = BattleMono.GetSystem<GridSystem>();
        return grids.PlayerGrids.Concat(grids.KeepGrids).Count(g => g.Item != null);
    }
}

// Explore mode on a generated Chapter1 map.
public class ExploreTests
{
    [Fact]
    public void ExploreRunCrossesTheGeneratedMapToTheEndNode()
    {
        Explore.Begin();
        List<MapNode> route;
        // A player not happy with the map restarts the mode from the settings until a route passes
        // a dialog and a trader and something is hidden.
        while ((route = Explore.Routes().Where(r => r.Any(n => n.EventType == ExploreEventTypes.Dialog) && r.Any(n => n.EventType == ExploreEventTypes.Trader))
            .OrderBy(r => r.Sum(Explore.Stars)).FirstOrDefault()) == null || !Explore.Map.Nodes.Any(n => n.Unknown))
        {
            Game.Run("call ExploreMapUI.OnClickSettingBtn", "call SettingUI.OnClickRestart", "frames 150");
        }

        MapGraph map = Explore.Map;
        ExploreMapData saved = Explore.Saves.Load<ExploreMapData>();
        Assert.Equal(("Chapter1", 8), (saved.chapterID, saved.maxDeep));
        Assert.Equal(map.Nodes.Select(n => (n.Index, n.EventType, n.Unknown)), saved.nodes.Select(n => (n.index, n.type, n.unknown)));
        Assert.Equal(3, map.Nodes.Count(n => n.Deep == 0));
        MapNode end = Assert.Single(map.Nodes, n => n.Deep == 8);
        Assert.True(map.Nodes.Count() < 3 * 8 + 1, "crossings merge path nodes");
        Assert.All(map.Edges, e => Assert.Equal(map.GetNode(e.From).Deep + 1, map.GetNode(e.To).Deep));
        // The map screen shows every node: start nodes selectable, hidden ones as question marks.
        ExploreMapNodeItem[] items = Object.FindObjectsOfType<ExploreMapNodeItem>();
        Assert.Equal(map.Nodes.Count(), items.Length);
        Assert.Equal(map.Edges.Count(), Object.FindObjectsOfType<ExploreMapEdgeItem>().Length);
        foreach (ExploreMapNodeItem item in items)
        {
            MapNode node = Explore.NodeOf(item);
            string icon = item.iconImg.sprite.name;
            Assert.Equal(node.Deep == 0, icon.EndsWith("_select"));
            Assert.Equal(node.Unknown, icon.StartsWith("level_map_icon_unknown"));
        }

        foreach (MapNode node in route)
        {
            Explore.Click(node.Index);
            Assert.Equal(node.Index, Explore.System.CurNodeIndex);
            int[] before = Explore.Stats();
            if (node.EventType == ExploreEventTypes.Fight)
            {
                // The node's enemies stand on their slots; lost with an empty board, HP drops by
                // their levels.
                var enemies = BattleMono.GetSystem<GridSystem>().EnemyGrids.Select((g, i) => (i, role: g.Item as Role)).Where(p => p.role != null);
                Assert.Equal(node.EnemyCreateData.Select(e => (e.Position, e.Name + "_" + e.Star)).OrderBy(p => p.Position), enemies.Select(p => (p.i, p.role.Config.ID)).OrderBy(p => p.i));
                Explore.Fight();
                if (node != end)
                {
                    Assert.Equal(before[(int)BaseParameters.HP] - Explore.Stars(node), Explore.Logic.BattleData.Hp);
                }
            }
            else if (node.EventType == ExploreEventTypes.Dialog)
            {
                object[] shown = null;
                MsgManager.Instance.AddObserver("ExploreDialogResult", msg => shown = msg);
                int roles = Explore.RoleCount();
                Game.Run("click Choice0", "frames 5");
                // The result is one of the first choice's results, shown and applied.
                var results = ConfigManager.GetConfigByID<DialogInfoCfg>(node.EventInfoID).Choices[0].resIDs.Select(ConfigManager.GetConfigByID<DialogResultCfg>);
                DialogResultCfg result = Assert.Single(results, r => r.Desc == (string)shown[0]);
                Assert.Equal(TextManager.GetText(result.Desc), UIManager.GetUI<DialogUI>().resTxt.text);
                int type = (int)result.Type;
                Assert.Equal(type > 0 && type < (int)DialogResTypes.GainRandomRole ? Explore.Applied(before, type, (int)shown[2]) : before, Explore.Stats());
                Assert.Equal(roles + (result.Type == DialogResTypes.GainRandomRole ? 1 : 0), Explore.RoleCount());
                Game.Run("call DialogUI.OnClickFinish", "frames 5");
                Assert.Null(UIManager.GetUI<DialogUI>());
            }
            else
            {
                // Items cost their price times the node's price fix. Bought from the cheapest up:
                // what the gold pays for is applied and sold out, the rest refused.
                TraderItem[] slots = UIManager.GetUI<TraderUI>().items;
                int[] prices = node.TraderItems.Select(id => Mathf.RoundToInt(ConfigManager.GetConfigByID<BattleItemCfg>(id).Price * node.priceFix)).ToArray();
                Assert.Equal(prices.Select(p => p.ToString()), slots.Select(s => s.priceTxt.text));
                foreach (int slot in Enumerable.Range(0, prices.Length).OrderBy(i => prices[i]))
                {
                    BattleItemCfg item = ConfigManager.GetConfigByID<BattleItemCfg>(node.TraderItems[slot]);
                    int[] stats = Explore.Stats();
                    bool paid = stats[(int)BaseParameters.Coin] >= prices[slot];
                    Game.Run("click TraderItem" + slot + "/buyBtn", "frames 5");
                    int[] expected = paid ? Explore.Applied(stats, (int)item.Type, item.Count) : stats;
                    expected[(int)BaseParameters.Coin] -= paid ? prices[slot] : 0;
                    Assert.Equal(expected, Explore.Stats());
                    Assert.Equal(paid, slots[slot].soldOutTxt.gameObject.activeSelf);
                }
                Game.Run("call TraderUI.OnClickFinish", "frames 5");
            }
        }

        // The end node wins; the finished run is saved in its reset state.
        ExploreResultUI won = UIManager.GetUI<ExploreResultUI>();
        Assert.Equal((TextManager.GetText("UI_GameWin"), "9"), (won.titleTxt.text, won.deepTxt.text));
        ExploreData data = Explore.Saves.Load<ExploreData>();
        Assert.Equal((-1, 0), (data.curNode, data.exploredNodes.Count));
    }

    [Fact]
    public void DialogDowngradesABoardRoleOnItsSlotAndInTheSave()
    {
        Explore.Begin();
        object[] shown = null;
        MsgManager.Instance.AddObserver("ExploreDialogResult", msg => shown = msg);
        // The warrior's second choice up- or downgrades a role: the player restarts the mode until
        // the first dialog a route can reach (after the two fights) is the warrior's, and the
        // choice downgrades the Knight_2 on the board.
        while (shown == null || (DialogResTypes)shown[1] != DialogResTypes.DowngradeRandomRole)
        {
            Game.Run("call ExploreMapUI.OnClickSettingBtn", "call SettingUI.OnClickRestart", "frames 150");
            List<MapNode> route = Explore.Routes().FirstOrDefault(r => r[2].EventInfoID == "Dialog_Warrior");
            if (route != null)
            {
                Explore.Click(route[0].Index);
                Explore.Fight();
                Explore.Click(route[1].Index);
                BattleMono.GetSystem<ItemSystem>().AddItem(new BattleItem { itemType = BattleItemType.Role, itemID = "Knight_2", count = 1 });
                Game.Run("frames 30", "drag Grid0 PlayerGrid_12", "frames 60");
                Explore.FightUntilTheMapReturns();
                Explore.Click(route[2].Index);
                Game.Run("click Choice1", "frames 5");
            }
        }
        Game.Run("call DialogUI.OnClickFinish", "frames 5");

        Assert.Equal("Knight_1", Explore.Saves.Load<ExploreData>().BattleData.PlayerRoles[12]);
        Game.Restart();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 150");
        Assert.Equal("Knight_1", ((Role)BattleMono.GetSystem<GridSystem>().PlayerGrids[12].Item).Config.ID);
    }

    [Fact]
    public void WonFightPaysTheNodeGold()
    {
        Explore.Begin();
        MapNode start = Explore.Map.Nodes.First(n => n.Deep == 0);
        Explore.Click(start.Index);
        // A strong role, as a reward item would add it, placed on the board.
        BattleMono.GetSystem<ItemSystem>().AddItem(new BattleItem { itemType = BattleItemType.Role, itemID = "Paladin_3", count = 1 });
        Game.Run("frames 30", "drag Grid0 PlayerGrid_7", "frames 60");
        int gold = Explore.Logic.BattleData.Gold;
        Explore.FightUntilTheMapReturns();

        Assert.True(Explore.Logic.BattleData.LastWin);
        BattleItem reward = Assert.Single(start.Rewards);
        Assert.Equal(BattleItemType.Coin, reward.itemType);
        Assert.InRange(reward.count, 2, 7);
        Assert.Equal((gold + reward.count, 30), (Explore.Logic.BattleData.Gold, Explore.Logic.BattleData.Hp));
    }

    [Fact]
    public void RunLostAtZeroHpStartsOverOnANewMap()
    {
        Explore.Begin();
        MapNode start = Explore.Map.Nodes.First(n => n.Deep == 0);
        MapNode next = Explore.Map.GetNode(Explore.Map.GetEdgesByNode(start.Index).First().To);
        // Only start nodes can be entered first.
        Explore.Click(next.Index);
        Assert.Equal(-1, Explore.System.CurNodeIndex);
        Explore.Click(start.Index);
        Assert.Equal(start.Index, Explore.System.CurNodeIndex);
        // An HP loss (as dialogs give it) never kills: 1 HP is left; income and interest stay >= 0.
        Explore.Logic.SetBaseParameter(BaseParameters.HP, -40);
        Explore.Logic.SetBaseParameter(BaseParameters.Income, -3);
        Explore.Logic.SetBaseParameter(BaseParameters.Interest, -20);
        Assert.Equal(new[] { 0, Explore.Logic.BattleData.Gold, 1, 0, 0, 0 }, Explore.Stats());
        long mapUID = Explore.Saves.Load<ExploreMapData>().mapUID;

        Explore.Fight();

        ExploreResultUI lost = UIManager.GetUI<ExploreResultUI>();
        Assert.Equal(TextManager.GetText("UI_GameLose"), lost.titleTxt.text);
        ExploreData data = Explore.Saves.Load<ExploreData>();
        Assert.Equal((-1, 30, 10), (data.curNode, data.BattleData.Hp, data.interest));
        Assert.NotEqual(mapUID, data.MapUID);
        Game.Run("call ExploreResultUI.OnClickRestartBtn", "frames 150");
        Assert.NotEqual(mapUID, Explore.Saves.Load<ExploreMapData>().mapUID);
        Assert.Equal((-1, 30), (Explore.System.CurNodeIndex, Explore.Logic.BattleData.Hp));
    }
}
