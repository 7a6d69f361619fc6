using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// An endless run driven through the player's commands; shared by the endless, shop, arrange and
/// merge tests.
/// </summary>
static class Endless
{
    /// <summary>Refused actions ("行为阻挡", the message the refused sound plays on) since Open.</summary>
    public static int Refusals;

    public static BaseBattleLogic Logic => BattleMono.GetSystem<BaseBattleLogic>();
    public static GridSystem Grids => BattleMono.GetSystem<GridSystem>();
    public static BattleData Data => Logic.BattleData;

    /// <summary>A new player starts an endless run; returns with the first wave's shop open.</summary>
    public static void Begin()
    {
        Game.Start();
        Open();
    }

    public static void Open()
    {
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 150");
        Refusals = 0;
        MsgManager.Instance.AddObserver("行为阻挡", msg => Refusals++);
    }

    /// <summary>Fights with an empty board (a loss) and returns in the next wave with the shop open.</summary>
    public static void LoseRound()
    {
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 160");
        Assert.Equal(eBattleStage.Wait, Logic.CurrentStage);
    }

    public static RoleCfg Cfg(string id) => ConfigManager.GetConfigByID<RoleCfg>(id);

    public static void Buy(int slot) => Game.Run("call ShopItem#" + slot + ".OnClickBuy", "frames 12");

    /// <summary>Buys the cheapest card on offer; returns its ID.</summary>
    public static string BuyCheapest()
    {
        int slot = Enumerable.Range(0, 5).Where(i => Data.Shops[i] != null).OrderBy(i => Cfg(Data.Shops[i]).Rare).First();
        string id = Data.Shops[slot];
        Buy(slot);
        return id;
    }

    /// <summary>What the systems do when a role is gained (a purchase, a trader item); returns its reserve slot.</summary>
    public static int Give(string id)
    {
        int slot = Array.IndexOf(Data.KeepRoles, null);
        Assert.True(Grids.AddRoleToPlayerKeep(id));
        Game.Run("frames 10");
        return slot;
    }

    public static Role Keep(int i) => (Role)Grids.KeepGrids[i].Item;
    public static Role Board(int i) => (Role)Grids.PlayerGrids[i].Item;

    public static string[] Tips() => Object.FindObjectsOfType<TipMessageUI>().Select(t => t.msgTxt.text).ToArray();

    public static BattleGroundInfo Ground => Object.FindObjectOfType<BattleGroundInfo>();

    /// <summary>The enemies on the board: slot, role ID and health.</summary>
    public static string Enemies() => string.Join(";", Grids.EnemyGrids.Select((g, i) => g.Item is Role r ? i + ":" + r.Config.ID + ":" + r.GetPropertyDynamic(PropertyType.Health) : null).Where(s => s != null));
}

public class EndlessTests
{
    [Fact]
    public void EndlessRunOpensTheBattleAndReplaysAWaveFromItsSeeds()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 10");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.NotNull(UIManager.GetUI<LoadUI>());
        for (int i = 0; i < 100 && (BattleMono.Instance == null || Endless.Logic.CurrentStage != eBattleStage.Wait); i++)
        {
            Game.Run("frames 1");
        }
        Assert.IsType<EndlessBattleLogic>(Endless.Logic);
        Assert.Equal(eBattleStage.Wait, Endless.Logic.CurrentStage);
        Game.Run("frames 30");
        Assert.Null(UIManager.GetUI<ShopUI>());
        Game.Run("frames 10");
        ShopUI shop = UIManager.GetUI<ShopUI>();
        Assert.NotNull(shop);

        // Level 1 draws only rarity 1; each slot shows its card and price.
        for (int i = 0; i < 5; i++)
        {
            RoleCfg cfg = Endless.Cfg(Endless.Data.Shops[i]);
            Assert.Equal((1, 1), (cfg.Rare, cfg.Level));
            Assert.Equal(TextManager.GetText(cfg.Name), shop.shopItems[i].nameTxt.text);
            Assert.Equal("1", shop.shopItems[i].coinTxt.text);
        }
        // Wave 1: one enemy, its health scaled by (85 + wave) / 100.
        Role enemy = Assert.Single(Endless.Logic.EnemyRoles);
        Assert.NotNull(enemy.Model);
        Assert.Equal(Mathf.Round(enemy.Config.Health * 0.86f), enemy.GetPropertyDynamic(PropertyType.Health));

        // The round is lost; the next wave pays income (wave 2: 2) and brings a new shop and team.
        Endless.LoseRound();
        Assert.Equal((2, 3), (Endless.Data.Wave, Endless.Data.Gold));
        Assert.Equal("3", UIManager.GetUI<PlayerStatusUI>().coinTxt.text);
        string[] shops = (string[])Endless.Data.Shops.Clone();
        string enemies = Endless.Enemies();
        Assert.NotEmpty(enemies);

        // The saved run resumes with the same seeds: the same shop and the same enemies.
        Game.Restart();
        Endless.Open();
        Assert.Equal((2, 3), (Endless.Data.Wave, Endless.Data.Gold));
        Assert.Equal(shops, Endless.Data.Shops);
        Assert.Equal(enemies, Endless.Enemies());
    }
}

public class ArrangeTests
{
    [Fact]
    public void ReserveCardsGoOnTheBoardSwapAndSell()
    {
        Endless.Begin();
        Endless.LoseRound();
        Endless.LoseRound();
        Endless.BuyCheapest();
        Endless.BuyCheapest();
        Role a = Endless.Keep(0), b = Endless.Keep(1);

        // Reserve -> board slot 7 (column 2, row 1): the card becomes a model there with a map node.
        Game.Run("drag Grid0 PlayerGrid_7", "frames 15");
        Assert.Null(Endless.Keep(0));
        Assert.Same(a, Endless.Board(7));
        Assert.False(a.Card);
        Assert.Equal(new Vector3(2, 0.5f, 1), a.Model.transform.position);
        Assert.Equal(1 * 12 + 2, a.MapNode);
        Assert.Equal(new[] { a }, Endless.Logic.PlayerRoles);
        Assert.Equal((null, a.Config.ID), (Endless.Data.KeepRoles[0], Endless.Data.PlayerRoles[7]));

        // A reserve card dropped on the occupied slot swaps: the board role goes back as a card.
        Game.Run("drag Grid1 PlayerGrid_7", "frames 15");
        Assert.Same(b, Endless.Board(7));
        Assert.Same(a, Endless.Keep(1));
        Assert.Null(a.Model);
        Assert.Equal("Grid1", a.Card.transform.parent.name);
        Assert.Equal(new Vector3(2, 0.5f, 1), b.Model.transform.position);
        Assert.Equal(new[] { b }, Endless.Logic.PlayerRoles);
        Assert.Equal((a.Config.ID, b.Config.ID), (Endless.Data.KeepRoles[1], Endless.Data.PlayerRoles[7]));

        // Dropped on the sell area: sold for GetSellPrice (a level-1 role refunds its rarity).
        int gold = Endless.Data.Gold;
        Game.Run("drag PlayerGrid_7 sellGroup", "frames 15");
        Assert.Equal(gold + b.Config.Rare, Endless.Data.Gold);
        Assert.Equal(b.Config.Rare.ToString(), Endless.Ground.priceTxt.text);
        Assert.Null(Endless.Board(7));
        Assert.Null(b.Model);
        Assert.Empty(Endless.Logic.PlayerRoles);

        // A board role dropped on another board role swaps with it; each keeps one life bar.
        Game.Run("drag Grid1 PlayerGrid_7", "frames 15", "drag Grid" + Endless.Give(b.Config.ID) + " PlayerGrid_8", "frames 15");
        Role c = Endless.Board(8);
        Func<int> bars = () => Object.FindObjectsOfType<LifeBarInfo>().Count(l => l.gameObject.activeSelf && !l.IsRemoved);
        int shown = bars();
        Game.Run("drag PlayerGrid_7 PlayerGrid_8", "frames 15");
        Assert.Equal((c, a), (Endless.Board(7), Endless.Board(8)));
        Assert.Equal(new[] { a, c }, Endless.Logic.PlayerRoles.OrderBy(r => r == c));
        Assert.Equal(shown, bars());
    }

    [Fact]
    public void ExtraRolesLeaveTheBoardAtFightStartToTheReserveOrSold()
    {
        Endless.Begin();
        string[] ids = ConfigManager.GetConfigList<RoleCfg>().Where(c => c.Level == 1).Select(c => c.ID).Take(10).ToArray();
        for (int i = 0; i < 3; i++)
        {
            Game.Run("drag Grid" + Endless.Give(ids[i]) + " PlayerGrid_" + i, "frames 15");
        }
        for (int i = 3; i < 10; i++)
        {
            Endless.Give(ids[i]);
        }
        Assert.Equal("3", Endless.Ground.curTxt.text);
        Assert.Equal("1", Endless.Ground.maxTxt.text);

        // Level 1 keeps one role: the first goes to the last free reserve slot, the next is sold.
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn");
        Assert.Equal(ids[0], Endless.Data.KeepRoles[7]);
        Assert.True(Endless.Keep(7).Card);
        Assert.Equal(new string[] { null, null, ids[2] }, Endless.Data.PlayerRoles.Take(3));
        Assert.Equal(new[] { ids[2] }, Endless.Logic.PlayerRoles.Select(r => r.Config.ID));
        Assert.Equal(1 + Endless.Cfg(ids[1]).Rare, Endless.Data.Gold);
    }
}
