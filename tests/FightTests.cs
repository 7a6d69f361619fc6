using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Endless;

/// <summary>
/// Endless-mode play through the player's commands, shared by the fight and detail tests.
/// </summary>
static class Play
{

    /// <summary>
    /// A new player in endless mode, shop open. The engine's generator is seeded so the waves are
    /// the same each time (wave 1: one Priest); the shop's seed is the clock's millisecond.
    /// </summary>
    public static void StartEndless()
    {
        Game.Start();
        UnityEngine.Random.InitState(2);
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
    }

    /// <summary>
    /// Starts endless runs until the shop offers what pick finds (shop slots, or null), after
    /// losing wave 1 with an empty board when two roles are wanted (3 gold, level 2).
    /// </summary>
    public static int[] StartOffering(Func<int[]> pick, bool afterWaveOne = false)
    {
        for (int i = 0; ; i++)
        {
            StartEndless();
            if (afterWaveOne)
            {
                Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 160");
            }
            int[] slots = pick();
            if (slots != null || i == 20)
            {
                return slots;
            }
        }
    }

    static IEnumerable<int> Offered(Func<RoleCfg, bool> wanted) => Enumerable.Range(0, 5).Where(s => Data.Shops[s] != null && wanted(RoleOf(s)));

    public static RoleCfg RoleOf(int shopSlot) => ConfigManager.GetConfigByID<RoleCfg>(Data.Shops[shopSlot]);

    /// <summary>
    /// The shop slot holding the class, or null.
    /// </summary>
    public static int[] SlotOf(string cls) => Offered(r => r.Class == cls).Select(s => new[] { s }).FirstOrDefault();

    /// <summary>
    /// Two shop slots holding different classes of the fate that the gold buys, or null.
    /// </summary>
    public static int[] PairOf(string fate)
    {
        var slots = Offered(r => r.Fates.Contains(fate)).ToList();
        return slots.SelectMany(a => slots.Select(b => new[] { a, b }))
            .FirstOrDefault(p => RoleOf(p[0]).Class != RoleOf(p[1]).Class && RoleOf(p[0]).Rare + RoleOf(p[1]).Rare <= Data.Gold);
    }

    /// <summary>
    /// Buys a shop slot (the card flies to the first free reserve slot) and drags it to the board.
    /// </summary>
    public static Role Place(int shopSlot, int boardSlot)
    {
        int reserve = Grids.KeepGrids.FindIndex(g => g.Item == null);
        Game.Run($"call ShopItem#{shopSlot}.OnClickBuy", "frames 30", $"drag Grid{reserve} PlayerGrid_{boardSlot}", "frames 30");
        return (Role)Grids.PlayerGrids[boardSlot].Item;
    }

    /// <summary>
    /// Buys every role the gold pays for and fills the board up to the level.
    /// </summary>
    public static void BuyAndPlaceAll()
    {
        for (int s = 0; s < 5; s++)
        {
            if (Data.Shops[s] != null && RoleOf(s).Rare <= Data.Gold && Grids.KeepGrids.Any(g => g.Item == null))
            {
                Game.Run($"call ShopItem#{s}.OnClickBuy", "frames 30");
            }
        }
        for (int k = 0; k < 8 && Logic.PlayerRoles.Count < Data.Level; k++)
        {
            if (Grids.KeepGrids[k].Item != null)
            {
                Game.Run($"drag Grid{k} PlayerGrid_{new[] { 14, 9, 19, 4, 24, 13, 8, 18 }.First(b => Grids.PlayerGrids[b].Item == null)}", "frames 30");
            }
        }
    }

    /// <summary>
    /// Starts the fight (unless started) and runs it frame by frame until the round's result.
    /// </summary>
    public static void Fight(Action everyFrame = null)
    {
        if (Logic.CurrentStage == eBattleStage.Wait)
        {
            Game.Run("call PlayerStatusUI.OnClickStartFightBtn");
        }
        while (Logic.CurrentStage == eBattleStage.Attack)
        {
            Game.Run("frames 1");
            everyFrame?.Invoke();
        }
    }
}

public class FightTests
{
    [Fact]
    public void RoundOnTheBoardEndsWithResultAndPrizes()
    {
        Role glad = Play.Place(Play.StartOffering(() => Play.SlotOf("Gladiator"))[0], 12);
        Assert.Equal(new Vector3(2, 0.5f, 2), glad.Model.transform.position);
        Role priest = Endless.Logic.EnemyRoles.Single();
        float power = 0, health = priest.GetPropertyDynamic(PropertyType.Health);
        int hits = 0, skillHits = 0;
        bool walked = false, barShown = false;
        var shown = new HashSet<string>();
        int frame = 0;
        Play.Fight(() =>
        {
            // The fight's banner, and the 45 s countdown in the status bar.
            Assert.True(++frame > 30 || UIManager.GetUI<FightStartUI>().infoTxt.text == TextManager.GetText("UI_BattleStart"));
            Assert.True(frame != 75 || UIManager.GetUI<PlayerStatusUI>().timeTxt.text == "43");
            walked |= glad.CurrentState == eActionState.Move && glad.MapNode != 26;
            float p = glad.GetPropertyDynamic(PropertyType.Power), h = priest.GetPropertyDynamic(PropertyType.Health);
            if (h < health)
            {
                // A blow on the Attack animation's AttackPoint gives the attacker 15 power; DangerCut
                // (at 100 power, on the Skill animation's AttackPoint) costs 100.
                hits += p == Mathf.Min(100, power + 15) ? 1 : 0;
                skillHits += power == 100 && p == 0 ? 1 : 0;
            }
            barShown |= h < health && Object.FindObjectsOfType<LifeBarInfo>().Any(b => b.hpSlider.value == h / priest.GetProperty(PropertyType.Health));
            shown.UnionWith(Object.FindObjectsOfType<PopInfo>().Select(i => i.infoTxt.text));
            (power, health) = (p, h);
        });
        Assert.True(walked && barShown && hits > 0 && skillHits > 0, $"{walked} {barShown} {hits} {skillHits}");
        Assert.Contains(shown, t => t.StartsWith("-"));
        Assert.Contains(Object.FindObjectsOfType<DamageStatisticItem>(), i => i.nameTxt.text == TextManager.GetText("Role_Gladiator_Name") && int.Parse(i.valueTxt.text) > 0);

        // The banner, then HP lost by the enemy levels left, 1 exp (level 2), wave income 2 and 1 for a win.
        bool won = Endless.Data.LastWin;
        Assert.Equal(won, UIManager.GetUI<RoundResultUI>().winGroup.activeSelf);
        Assert.Equal((won ? 30 : 29, 1, 2, won ? 3 : 2), (Endless.Data.Hp, Endless.Data.Exp, Endless.Data.Level, Endless.Data.Gold));
        Assert.Contains("hpTxt: " + Endless.Data.Hp, Game.Run("show"));

        // 2.5 s later the next wave: the Gladiator is back on its slot, whole, the dead Priest gone.
        Game.Run("frames 80");
        Assert.Equal((2, eBattleStage.Wait), (Endless.Data.Wave, Endless.Logic.CurrentStage));
        Assert.Equal(TextManager.GetText("UI_NewTurn"), UIManager.GetUI<FightStartUI>().infoTxt.text);
        Assert.Equal((new Vector3(2, 0.5f, 2), 250f), (glad.Model.transform.position, glad.GetPropertyDynamic(PropertyType.Health)));
        Assert.Null(priest.Model);
    }

    [Fact]
    public void DeadUnitIsReapedWhileTheFightGoesOn()
    {
        Play.StartEndless();
        (bool canReap, GameObject model, bool active, float sunk)? reaped = null;
        while (reaped == null && Endless.Data.Wave <= 8)
        {
            var dying = new Dictionary<Role, (GameObject model, float y)>();
            Play.BuyAndPlaceAll();
            Play.Fight(() =>
            {
                foreach (Role r in Endless.Logic.DyingRoles)
                {
                    dying.TryAdd(r, (r.Model, r.Model.transform.position.y));
                }
                Role gone = dying.Keys.FirstOrDefault(r => !Endless.Logic.DyingRoles.Contains(r));
                if (reaped == null && gone != null && Endless.Logic.CurrentStage == eBattleStage.Attack)
                {
                    var (model, y) = dying[gone];
                    reaped = (gone.CanReap, gone.Model, model.activeSelf, y - model.transform.position.y);
                }
            });
            Game.Run("frames 120");
        }
        // 2 s after death the model sinks 2 units in 4 s, then goes back to its pool while the
        // fight goes on.
        Assert.NotNull(reaped);
        Assert.Equal((true, null, false), (reaped.Value.canReap, reaped.Value.model, reaped.Value.active));
        Assert.Equal(2, reaped.Value.sunk, 0.05f);
    }

    [Fact]
    public void RunIsLostAtZeroHpAndRestarts()
    {
        Play.StartEndless();
        var gold = new List<int>();
        while (!UIManager.CheckUI<BattleResultUI>())
        {
            int hp = Endless.Data.Hp, levels = Endless.Logic.EnemyRoles.Sum(r => r.Config.Level);
            // With an empty board the round is lost at once: HP falls by the levels of the enemies.
            Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 50");
            Assert.Equal(Math.Max(0, hp - levels), Endless.Data.Hp);
            gold.Add(Endless.Data.Gold);
            Game.Run("frames 70");
        }
        // Gold: wave income (2, 3 from wave 5), interest (a tenth) and lose streak (1, 2, 3).
        Assert.Equal(new[] { 3, 6, 9, 14, 20, 28, 36, 45 }.Take(gold.Count), gold);
        var result = UIManager.GetUI<BattleResultUI>();
        Assert.Equal((false, true, gold.Count.ToString()), (result.winGroup.gameObject.activeSelf, result.loseGroup.gameObject.activeSelf, result.loseTxt.text));

        Game.Run("call BattleResultUI.OnClickRestartBtn", "frames 200");
        Assert.False(UIManager.CheckUI<BattleResultUI>());
        Assert.Equal((30, 1, 1, eBattleStage.Wait), (Endless.Data.Hp, Endless.Data.Wave, Endless.Data.Gold, Endless.Logic.CurrentStage));
    }

    [Fact]
    public void PassingTheMaxWaveWinsAndRaisesIt()
    {
        Game.Start();
        // Stands for the 20 waves a new player must pass (more than a short test can play).
        GameDataManager.Instance.BaseSaveData.endlessMaxLevel = 2;
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 120");
        Assert.Equal((2, false), (Endless.Data.Wave, UIManager.CheckUI<BattleResultUI>()));
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 120");
        var result = UIManager.GetUI<BattleResultUI>();
        Assert.Equal((true, "2"), (result.winGroup.gameObject.activeSelf, result.winTxt.text));
        Assert.Equal(7, GameDataManager.Instance.BaseSaveData.endlessMaxLevel);

        Game.Run("call BattleResultUI.OnClickBackLobby", "frames 200");
        Assert.Contains("scene Lobby\nStartUI", Game.Run("show").Replace("\r", ""));
        Game.Restart();
        Assert.Equal(7, GameDataManager.Instance.BaseSaveData.endlessMaxLevel);
    }

    [Fact]
    public void FateBonusHoldsInEveryFight()
    {
        int[] pair = Play.StartOffering(() => Play.PairOf("Fate_Human"), true);
        Role a = Play.Place(pair[0], 14);
        Role b = Play.Place(pair[1], 9);
        for (int fight = 0; fight < 2; fight++)
        {
            // Buff_Fate_Human_1 (two Human classes): Dodge +8 from the start of each fight.
            Game.Run("call PlayerStatusUI.OnClickStartFightBtn");
            Assert.Equal((a.Config.Dodge + 8, b.Config.Dodge + 8), (a.GetProperty(PropertyType.Dodge), b.GetProperty(PropertyType.Dodge)));
            Play.Fight();
            Game.Run("frames 120");
        }
    }
}
