/*
 * Walks every config table through ConfigManager: Keyed checks that each table's rows are indexed
 * by their own IDs, and Resolves checks one ID named elsewhere. Each fact gathers the IDs one
 * table names in another (role levels, skills, buffs, fates, chapter pools, enemies, dialog
 * results, trader items, text) and resolves each of them. Reflection over the game assembly
 * matches the Class columns of skills and buffs to real subclasses of BaseSkill and BaseBuff. It
 * also requires that the roles and fates reach every such subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The game's tables: every row loads, every ID one table names in another resolves, and every text
/// ID the tables and the code use is in TextCfg.
/// </summary>
public class DataTests
{
    // Value index of the buff ID for the skills that name one buff (GroupFate/GroupFateTarget list
    // "count,buff" pairs instead).
    static readonly Dictionary<string, int> SkillBuffValue = new Dictionary<string, int>
    {
        {"BattleRoar", 1}, {"BloodShoot", 3}, {"NaturalWill", 1}, {"PoisonBullet", 3}, {"PowerStrike", 2}, {"Taunt", 0}, {"LavaOut", 2},
    };

    // IDs the code passes to TextManager.GetText as literals.
    static readonly string[] CodeTextIds =
    {
        "UI_NoGold", "UI_FullGrids", "UI_LevelMax", "UI_Miss", "UI_Onwed", "UI_Wave", "UI_WaitState", "UI_FightState", "UI_NewTurn",
        "UI_BattleStart", "UI_GameWin", "UI_GameLose", "UI_AdventureWin", "UI_AdventureLose", "UI_Lock_Units", "UI_Lock_Talents",
        "UI_Lock_Rune", "UI_Lock_Backpack", "UI_Lock_Store", "UI_Lock_Coin", "UI_Lock_Gem", "UI_Lock_CommingSoon", "UI_dialog_none",
        "UI_dialog_icon_1", "UI_dialog_icon_2", "UI_dialog_hp_1", "UI_dialog_hp_2", "UI_dialog_income_1", "UI_dialog_income_2",
        "UI_dialog_interest_1", "UI_dialog_interest_2", "UI_dialog_exp_1", "UI_dialog_exp_2", "UI_dialog_addRole", "UI_dialog_loseRole",
        "UI_dialog_upgradeRole", "UI_dialog_downgradeRole",
    };

    /// <summary>
    /// The from label names the row that holds the reference, so a failure message shows where a
    /// broken ID came from.
    /// </summary>
    static void Resolves<T>(string id, string from) where T : BaseResData, new()
    {
        Assert.True(ConfigManager.CheckConfigByID<T>(id), $"{from}: {typeof(T).Name} '{id}' is missing");
        // The second check catches an index that keys a row under something other than its own ID;
        // it runs only after the presence check has passed.
        Assert.Equal(id, ConfigManager.GetConfigByID<T>(id).ID);
    }

    /// <summary>
    /// Each listed row must be the very instance its ID looks up. If two rows share an ID, the
    /// lookup returns only one of them, so the other row fails Assert.Same.
    /// </summary>
    static void Keyed<T>() where T : BaseResData, new()
    {
        var rows = ConfigManager.GetConfigList<T>();
        Assert.NotEmpty(rows);
        foreach (var row in rows)
        {
            Assert.Same(row, ConfigManager.GetConfigByID<T>(row.ID));
        }
    }

    [Fact]
    public void EveryTableLoadsAndIndexesItsRows()
    {
        Keyed<RoleCfg>(); Keyed<SkillCfg>(); Keyed<BuffCfg>(); Keyed<FateCfg>(); Keyed<ChapterCfg>(); Keyed<FightGroupCfg>();
        Keyed<DialogGroupCfg>(); Keyed<DialogInfoCfg>(); Keyed<DialogResultCfg>(); Keyed<TraderGroupCfg>(); Keyed<TraderInfoCfg>();
        Keyed<BattleItemCfg>(); Keyed<TextCfg>();
        Assert.NotEmpty(ConfigManager.GetConfigList<FightEnemyInfoCfg>());
        // "0" is the tables' empty-reference marker (a level-3 role's Next), so no row may use it
        // as an ID.
        Assert.Null(ConfigManager.GetConfigByID<RoleCfg>("0"));
    }

    [Fact]
    public void RolesChainTheirLevelsAndNameTheirSkillsAndFates()
    {
        var roles = ConfigManager.GetConfigList<RoleCfg>();
        foreach (var r in roles)
        {
            // Example: a Gladiator at level 2 must have the ID "Gladiator_2" and the Next
            // "Gladiator_3"; at level 3 its Next is "0".
            Assert.Equal(r.Class + "_" + r.Level, r.ID);
            Assert.InRange(r.Level, 1, 3);
            Assert.InRange(r.Rare, 1, 5);
            if (r.Level < 3) Assert.Equal(r.Class + "_" + (r.Level + 1), r.Next);
            else Assert.Equal("0", r.Next);
            if (r.Next != "0") Resolves<RoleCfg>(r.Next, r.ID);
            Resolves<SkillCfg>(r.AttackSkill, r.ID);
            Assert.Contains(ConfigManager.GetConfigByID<SkillCfg>(r.AttackSkill).Class, new[] { "MeleeAttack", "ProjectileAttack" });
            Resolves<SkillCfg>(r.PowerSkill, r.ID);
            Assert.InRange(r.Fates.Length, 1, 3);
            foreach (var f in r.Fates) Resolves<FateCfg>(f, r.ID);
        }
        // Taken together, the level-1 roles must cover exactly the rarities 1 to 5, with none
        // missing and none outside that range.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, roles.Where(r => r.Level == 1).Select(r => r.Rare).Distinct().OrderBy(x => x));
        Assert.Contains(roles, r => r.Class == "Gladiator");
    }

    [Fact]
    public void SkillsAndBuffsNameTheirClassesAndPlayReachesEveryClass()
    {
        var asm = typeof(BaseSkill).Assembly;
        foreach (var s in ConfigManager.GetConfigList<SkillCfg>())
        {
            // Class is a type name. GetType returns null when no such type exists, and the ?. with
            // == true turns that into a failed assert instead of an exception.
            Assert.True(asm.GetType(s.Class)?.IsSubclassOf(typeof(BaseSkill)) == true, $"{s.ID}: no skill class {s.Class}");
            Assert.NotEqual("0", s.HitVFX);
        }
        foreach (var b in ConfigManager.GetConfigList<BuffCfg>())
        {
            Assert.True(asm.GetType(b.Class)?.IsSubclassOf(typeof(BaseBuff)) == true, $"{b.ID}: no buff class {b.Class}");
        }

        var roles = ConfigManager.GetConfigList<RoleCfg>();
        // Only the attack and power skills that some role names are kept; the buff and class
        // coverage checks below use just these.
        var skills = roles.SelectMany(r => new[] { r.AttackSkill, r.PowerSkill }).Distinct()
            .Select(ConfigManager.GetConfigByID<SkillCfg>).ToList();
        var buffs = new List<string>();
        foreach (var s in skills)
        {
            var values = s.Values.Split(';');
            // These two classes list their Values as ';'-separated "count,buff" pairs, and
            // Int2StringPair's value holds the buff ID of each pair.
            if (s.Class == "GroupFate" || s.Class == "GroupFateTarget") buffs.AddRange(values.Select(v => new Int2StringPair(v).value));
            else if (SkillBuffValue.TryGetValue(s.Class, out int i)) buffs.Add(values[i]);
        }
        // Fate effects add the buffs they grant to the skill-reached list.
        buffs.AddRange(ConfigManager.GetConfigList<FateCfg>().SelectMany(f => f.EffectData).Select(d => d.data));
        foreach (var b in buffs) Resolves<BuffCfg>(b, "skill or fate");

        var bases = new[] { typeof(ActionSkill), typeof(AttackSkill), typeof(PassiveSkill) };
        // The three base classes are skipped, and every other skill subclass must be named by a
        // skill a role uses, so an unreachable class fails.
        foreach (var t in asm.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseSkill)) && !bases.Contains(t)))
        {
            Assert.True(skills.Any(s => s.Class == t.Name), $"no role reaches skill class {t.Name}");
        }
        foreach (var t in asm.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseBuff))))
        {
            // A buff class counts as reached only through the buffs that role skills or fates
            // name.
            Assert.True(buffs.Any(b => ConfigManager.GetConfigByID<BuffCfg>(b).Class == t.Name), $"nothing reaches buff class {t.Name}");
        }
    }

    [Fact]
    public void ChapterPoolsFightsDialogsAndTradersResolve()
    {
        var chapter = ConfigManager.GetConfigByID<ChapterCfg>("Chapter1");
        Assert.NotNull(chapter);
        Assert.True(chapter.NumPath >= 2 && chapter.MinMerge >= 1 && chapter.MinMerge <= chapter.MaxMerge);
        // Example: with NumPath 3 and MaxDeep 8, MaxNumHideEvent must lie between MinNumHideEvent
        // and 21.
        Assert.InRange(chapter.MaxNumHideEvent, chapter.MinNumHideEvent, chapter.NumPath * (chapter.MaxDeep - 1));
        // Three distinct pool types, so each branch of the switch below is exercised.
        Assert.Equal(3, chapter.Pool.Select(p => p.type).Distinct().Count());
        var enemies = ConfigManager.GetConfigList<FightEnemyInfoCfg>();
        foreach (var pool in chapter.Pool)
        {
            Assert.NotEmpty(pool.members);
            foreach (var m in pool.members)
            {
                switch (pool.type)
                {
                    case ExploreEventTypes.Fight:
                        Resolves<FightGroupCfg>(m, "Chapter1");
                        // Every fight group must field enemies of each rarity 1 to 5.
                        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, enemies.Where(e => e.Group.Contains(m)).Select(e => e.Rare).Distinct().OrderBy(x => x));
                        break;
                    case ExploreEventTypes.Trader:
                        Resolves<TraderGroupCfg>(m, "Chapter1");
                        Assert.Contains(ConfigManager.GetConfigList<TraderInfoCfg>(), t => t.Group.Contains(m));
                        break;
                    case ExploreEventTypes.Dialog:
                        Resolves<DialogGroupCfg>(m, "Chapter1");
                        Assert.Contains(ConfigManager.GetConfigList<DialogInfoCfg>(), d => d.Group.Contains(m));
                        break;
                }
            }
        }
        foreach (var e in enemies)
        {
            // An enemy class needs all three levels as roles, because its RoleCfg ID is built as
            // Class_level.
            for (int level = 1; level <= 3; level++) Resolves<RoleCfg>(e.Class + "_" + level, "enemy " + e.Class);
            foreach (var g in e.Group) Resolves<FightGroupCfg>(g, "enemy " + e.Class);
        }
        // Gold holds two values with the first strictly below the second.
        foreach (var g in ConfigManager.GetConfigList<FightGroupCfg>()) Assert.True(g.Gold.Length == 2 && g.Gold[0] < g.Gold[1], g.ID);

        var resultTypes = new HashSet<DialogResTypes>();
        foreach (var d in ConfigManager.GetConfigList<DialogInfoCfg>())
        {
            Assert.InRange(d.Choices.Length, 1, 3);
            foreach (var c in d.Choices)
            {
                // Weights and result IDs are parallel arrays, so their lengths must match.
                Assert.Equal(c.resWeights.Length, c.resIDs.Length);
                foreach (var id in c.resIDs)
                {
                    Resolves<DialogResultCfg>(id, d.ID);
                    resultTypes.Add(ConfigManager.GetConfigByID<DialogResultCfg>(id).Type);
                }
            }
        }
        // Every DialogResTypes value must be produced by at least one choice.
        Assert.Equal(Enum.GetValues<DialogResTypes>().OrderBy(x => x), resultTypes.OrderBy(x => x));

        var itemTypes = new HashSet<BattleItemType>();
        foreach (var t in ConfigManager.GetConfigList<TraderInfoCfg>())
        {
            Assert.Equal(2, t.PriceFix.Length);
            foreach (var i in t.Items)
            {
                Resolves<BattleItemCfg>(i, t.ID);
                itemTypes.Add(ConfigManager.GetConfigByID<BattleItemCfg>(i).Type);
            }
        }
        // The set is ordered by enum value, so this also requires these five types to be declared
        // in this order.
        Assert.Equal(new[] { BattleItemType.Coin, BattleItemType.HP, BattleItemType.BaseIncome, BattleItemType.Interest, BattleItemType.Exp },
            itemTypes.OrderBy(x => x));
    }

    [Fact]
    public void EveryTextIdResolvesInBothLanguages()
    {
        // The literal IDs from the code come first, then every name, description and choice text
        // field of the tables.
        var ids = new List<string>(CodeTextIds);
        foreach (var r in ConfigManager.GetConfigList<RoleCfg>()) ids.AddRange(new[] { r.Name, r.Desc });
        foreach (var s in ConfigManager.GetConfigList<SkillCfg>()) ids.AddRange(new[] { s.Name, s.Desc, s.EffectDesc });
        foreach (var b in ConfigManager.GetConfigList<BuffCfg>()) ids.AddRange(new[] { b.Name, b.Desc, b.EffectDesc });
        foreach (var f in ConfigManager.GetConfigList<FateCfg>()) ids.AddRange(new[] { f.Name, f.Desc, f.EffectDesc });
        foreach (var c in ConfigManager.GetConfigList<ChapterCfg>()) ids.AddRange(new[] { c.Name, c.Desc });
        foreach (var d in ConfigManager.GetConfigList<DialogInfoCfg>()) ids.AddRange(d.Choices.Select(c => c.text).Append(d.Name).Append(d.Describe));
        foreach (var r in ConfigManager.GetConfigList<DialogResultCfg>()) ids.Add(r.Desc);
        foreach (var t in ConfigManager.GetConfigList<TraderInfoCfg>()) ids.AddRange(new[] { t.Name, t.Desc });
        foreach (var i in ConfigManager.GetConfigList<BattleItemCfg>()) ids.AddRange(new[] { i.Name, i.Desc });
        // Distinct checks an ID that several rows share only once.
        foreach (var id in ids.Distinct())
        {
            Resolves<TextCfg>(id, "text");
            var text = ConfigManager.GetConfigByID<TextCfg>(id);
            // Both the Chinese and the English text must be non-empty.
            Assert.False(string.IsNullOrEmpty(text.Cn) || string.IsNullOrEmpty(text.En), id);
        }
    }
}
