using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The unit details (RoleDetailUI) and the fate panel (FateDetailUI).
public class DetailTests
{
    static string Shown(RoleDetailUI ui)
    {
        return string.Join(" ", new[] { ui.nameTxt, ui.healthTxt, ui.attackTxt, ui.armorTxt, ui.dodgeTxt, ui.criticalTxt, ui.criticalDmgTxt, ui.attackSpeedTxt, ui.attackRangeTxt }.Select(t => t.text));
    }

    [Fact]
    public void ClickedUnitShowsItsStatsSkillAndFates()
    {
        int slot = Play.StartOffering(() => Play.SlotOf("Gladiator"))[0];
        string gladiator = TextManager.GetText("Role_Gladiator_Name") + " 250 45 5 5% 10% 150% 1.92s 1.8m";

        // A shop slot's detail button: the offered role, its power skill selected.
        Game.Run($"call ShopItem#{slot}.OnClickDetail");
        var ui = UIManager.GetUI<RoleDetailUI>();
        Assert.Equal(gladiator, Shown(ui));
        Assert.Equal((TextManager.GetText("Skill_DangerCut_Name"), TextManager.GetText("Skill_DangerCut_Desc"), "伤害：40/80/140 + 100%攻击\n眩晕：1/1.5/2秒"),
            (ui.skillNameTxt.text, ui.skillDecTxt.text, ui.skillEffectTxt.text));
        // Slots: the power skill, then the fates Human and Warrior; the fourth is empty.
        Assert.Equal(new[] { true, true, true, false }, ui.skillItems.Select(i => i.infoGroup.activeSelf));
        Game.Run("click SkillItem2/button");
        Assert.Equal((TextManager.GetText("Fate_Warrior_Name"), TextManager.GetText("Fate_Warrior_Desc")), (ui.skillNameTxt.text, ui.skillDecTxt.text));
        Assert.Equal(new[] { false, false, true, false }, ui.skillItems.Select(i => i.selectImg.gameObject.activeSelf));
        // The same slot again hides the description after its fade.
        Game.Run("click SkillItem2/button", "frames 10");
        Assert.False(ui.skillCanvasGroup.gameObject.activeSelf);

        // Bought: the reserve slot, then the model on the board.
        Game.Run($"call ShopItem#{slot}.OnClickBuy", "frames 30", "call RoleDetailUI.Close", $"call ShopItem#{slot}.OnClickDetail");
        Assert.False(UIManager.CheckUI<RoleDetailUI>());
        Game.Run("click Grid0");
        Assert.Equal(gladiator, Shown(UIManager.GetUI<RoleDetailUI>()));
        Game.Run("call RoleDetailUI.Close", "drag Grid0 PlayerGrid_12", "frames 30", "click PlayerGrid_12");
        Assert.Equal(gladiator, Shown(UIManager.GetUI<RoleDetailUI>()));

        // An enemy shows its own stats: the wave scaled the Priest's health.
        int e = Endless.Grids.EnemyGrids.FindIndex(g => g.Item != null);
        Role priest = (Role)Endless.Grids.EnemyGrids[e].Item;
        Game.Run($"click EnemyGrid_{e}");
        Assert.StartsWith(TextManager.GetText("Role_Priest_Name") + " " + priest.GetProperty(PropertyType.Health) + " ", Shown(UIManager.GetUI<RoleDetailUI>()));
        Assert.NotEqual(180, priest.GetProperty(PropertyType.Health));

        // The fight closes the details, and its units cannot be clicked.
        Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "click PlayerGrid_12");
        Assert.False(UIManager.CheckUI<RoleDetailUI>());
    }

    static string[] Fates()
    {
        return Object.FindObjectsOfType<FateDetailItem>().Select(i => $"{i.nameTxt.text} {i.countTxt.text} {i.levelListFull.Count(g => g.activeSelf)}/{i.levelList.Count(g => g.activeSelf)}").ToArray();
    }

    [Fact]
    public void FatePanelListsTheTeamsFatesAndTiers()
    {
        int[] pair = Play.StartOffering(() => Play.PairOf("Fate_Human"), true);
        string human = TextManager.GetText("Fate_Human_Name");
        Assert.Empty(Fates());

        // One Human: 1 of the 2 the first tier needs.
        Role a = Play.Place(pair[0], 14);
        Assert.Equal(a.Config.Fates.Length, Fates().Length);
        Assert.Contains(human + " 1/2 0/3", Fates());

        // Two Human classes reach the first of three tiers; the next needs 4.
        Role b = Play.Place(pair[1], 9);
        Assert.Equal(human + " 2/4 1/3", Fates()[0]);
        Assert.Equal(a.Config.Fates.Union(b.Config.Fates).Count(), Fates().Length);

        // Back to the reserve: one again.
        Game.Run("drag PlayerGrid_9 Grid0", "frames 10");
        Assert.Contains(human + " 1/2 0/3", Fates());
        Assert.Equal(a.Config.Fates.Length, Fates().Length);
    }
}
