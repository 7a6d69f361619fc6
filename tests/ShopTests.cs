using System.Linq;
using echo.common.structures;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopBuysLocksRefreshesAndBuysExperience()
    {
        Endless.Begin();
        for (int i = 0; i < 3; i++)
        {
            Endless.LoseRound();
        }
        BattleData data = Endless.Data;
        ShopUI shop = UIManager.GetUI<ShopUI>();

        // Buy: the price is the rarity, the card flies into the first reserve slot.
        int gold = data.Gold;
        int slot = Enumerable.Range(0, 5).OrderBy(i => Endless.Cfg(data.Shops[i]).Rare).First();
        string id = data.Shops[slot];
        Endless.Buy(slot);
        Assert.Equal(gold - Endless.Cfg(id).Rare, data.Gold);
        Assert.Equal(id, data.KeepRoles[0]);
        Assert.Null(data.Shops[slot]);
        Assert.False(shop.shopItems[slot].buyBtn.gameObject.activeSelf);
        Role role = Endless.Keep(0);
        Assert.Equal(id, role.Config.ID);
        Assert.Equal("Grid0", role.Card.transform.parent.name);
        Assert.Equal(UnityEngine.Vector3.zero, role.Card.transform.localPosition);

        // Lock: the next wave keeps the shop and unlocks it.
        Game.Run("call ShopUI.OnClickLock");
        Assert.Same(shop.lockSprite, shop.lockImg.sprite);
        string[] locked = (string[])data.Shops.Clone();
        gold = data.Gold;
        Endless.LoseRound();
        Assert.Equal(locked, data.Shops);
        Assert.False(data.Locked);
        Assert.True(data.Gold > gold);

        // Refresh: 2 gold for five new cards.
        shop = UIManager.GetUI<ShopUI>();
        gold = data.Gold;
        int seed = data.ShopRandomSeed;
        Game.Run("call ShopUI.OnClickRefresh");
        Assert.Equal(gold - 2, data.Gold);
        Assert.NotEqual(seed, data.ShopRandomSeed);
        Assert.All(data.Shops, s => Assert.NotNull(s));
        Assert.Equal(TextManager.GetText(Endless.Cfg(data.Shops[slot]).Name), shop.shopItems[slot].nameTxt.text);

        // Experience: 5 gold for 5 exp; the level, and with it the team size, goes up.
        gold = data.Gold;
        int exp = data.Exp, level = data.Level;
        Game.Run("call KeepGridsUI.OnClickAddExpBtn");
        Assert.Equal((gold - 5, exp + 5), (data.Gold, data.Exp));
        Assert.True(data.Level > level);
        Assert.Equal(data.Level.ToString(), Endless.Ground.maxTxt.text);
        Assert.Equal(0, Endless.Refusals);
    }

    [Fact]
    public void ShopRefusesWithoutGoldWithAFullReserveAndAtTheTopLevel()
    {
        Endless.Begin();
        BattleData data = Endless.Data;
        string noGold = TextManager.GetText("UI_NoGold");
        Endless.Buy(0);
        string[] shops = (string[])data.Shops.Clone();

        // No gold left: buying, refreshing and experience are refused with a tip and the sound.
        Game.Run("call ShopItem#1.OnClickBuy", "call ShopUI.OnClickRefresh", "call KeepGridsUI.OnClickAddExpBtn");
        Assert.Equal(new[] { noGold, noGold, noGold }, Endless.Tips());
        Assert.Equal(3, Endless.Refusals);
        Assert.Equal((0, 0, 1), (data.Gold, data.Exp, data.Level));
        Assert.Equal(shops, data.Shops);
        Assert.Single(data.KeepRoles, k => k != null);
        Assert.Contains("UI_Refused", Singleton<AudioManager>.Instance.LoadedClips());

        // The reserve card sold for its gold; then a full reserve without a pair refuses buying and
        // buy-and-upgrade alike, and keeps the gold.
        Game.Run("drag Grid0 sellGroup", "frames 40");
        Assert.Equal(1, data.Gold);
        foreach (string id in ConfigManager.GetConfigList<RoleCfg>().Where(c => c.Level == 1).Select(c => c.ID).Take(8))
        {
            Endless.Give(id);
        }
        Game.Run("call ShopItem#1.OnClickBuy", "call ShopItem#1.OnClickUpgrade");
        string full = TextManager.GetText("UI_FullGrids");
        Assert.Equal(new[] { full, full }, Endless.Tips());
        Assert.Equal(5, Endless.Refusals);
        Assert.Equal(1, data.Gold);
        Assert.Equal(shops[1], data.Shops[1]);

        // A saved run at the top level refuses experience and keeps the gold.
        Singleton<GameDataManager>.Instance.Save(new EndlessData { BattleData = new BattleData("1") { Level = 10, Exp = 161, Gold = 5 } });
        Game.Restart();
        Endless.Open();
        Game.Run("call KeepGridsUI.OnClickAddExpBtn");
        Assert.Equal(new[] { TextManager.GetText("UI_LevelMax") }, Endless.Tips());
        Assert.Equal(1, Endless.Refusals);
        Assert.Equal((5, 161, 10), (Endless.Data.Gold, Endless.Data.Exp, Endless.Data.Level));
    }
}

public class MergeTests
{
    [Fact]
    public void ThreeEqualBoughtRolesBecomeOneOfTheNextLevel()
    {
        Endless.Begin();
        BattleData data = Endless.Data;
        // Rarity-1 cards are bought while the reserve has room (or the card completes a pair in a
        // full reserve); rounds and then refreshes bring new cards.
        for (int round = 0; round < 30; round++)
        {
            for (int i = 0; i < 5; i++)
            {
                string id = data.Shops[i];
                int owned = data.KeepRoles.Count(k => k == id);
                if (id != null && Endless.Cfg(id).Rare == 1 && data.Gold >= 1 && (data.KeepRoles.Contains(null) || owned == 2))
                {
                    int count = data.KeepRoles.Count(k => k != null);
                    Endless.Buy(i);
                    if (owned == 2)
                    {
                        string next = Endless.Cfg(id).Next;
                        Assert.Equal(count - 1, data.KeepRoles.Count(k => k != null));
                        Assert.DoesNotContain(id, data.KeepRoles);
                        Role merged = Endless.Keep(System.Array.IndexOf(data.KeepRoles, next));
                        Assert.Equal(2, merged.Config.Level);
                        Assert.Equal(2, Enumerable.Range(0, 3).Count(s => merged.Card.GetComponent<RoleCardItem>().starGroup.GetChild(s).gameObject.activeSelf));
                        return;
                    }
                }
            }
            if (round < 6)
            {
                Endless.LoseRound();
            }
            else
            {
                Game.Run("call ShopUI.OnClickRefresh");
            }
        }
        Assert.Fail("no three equal roles bought");
    }

    [Fact]
    public void MergesInTheReserveOnTheBoardAndAcrossThemOnBuyAndUpgrade()
    {
        Endless.Begin();
        BattleData data = Endless.Data;
        string x = data.Shops[0];
        string x2 = Endless.Cfg(x).Next;
        string y = ConfigManager.GetConfigList<RoleCfg>().First(c => c.Level == 1 && c.ID != x).ID;

        // Reserve: the merged role takes the first slot that held the role.
        Endless.Give(y);
        Endless.Give(x);
        Endless.Give(x);
        Endless.Give(x);
        Assert.Equal(new[] { y, x2, null, null }, data.KeepRoles.Take(4));

        // Board: the third equal role placed merges them into the second one's slot.
        for (int i = 0; i < 3; i++)
        {
            Game.Run("drag Grid" + Endless.Give(x) + " PlayerGrid_" + i, "frames 15");
        }
        Assert.Equal(new[] { null, x2, null }, data.PlayerRoles.Take(3));
        Role merged = Endless.Board(1);
        Assert.Equal(new[] { merged }, Endless.Logic.PlayerRoles);
        Assert.Equal(new UnityEngine.Vector3(1, 0.5f, 0), merged.Model.transform.position);

        // Buy and upgrade: one copy on the board and one in the reserve take the bought third; the
        // result lands on the board copy's slot.
        Game.Run("drag Grid" + Endless.Give(x) + " PlayerGrid_3", "frames 15");
        int slot = Endless.Give(x);
        Game.Run("call ShopItem#0.OnClickUpgrade", "frames 15");
        Assert.Equal(0, data.Gold);
        Assert.Null(data.Shops[0]);
        Assert.Equal(x2, Endless.Board(3).Config.ID);
        Assert.NotNull(Endless.Board(3).Model);
        Assert.Null(data.KeepRoles[slot]);

        // A level-2 role sells for 3.
        Game.Run("drag PlayerGrid_1 sellGroup", "frames 15");
        Assert.Equal(3, data.Gold);

        // Two cards flying to the board at once: the one still in flight merges only once it lands.
        Game.Run("drag Grid" + Endless.Give(x) + " PlayerGrid_9", "frames 15");
        int first = Endless.Give(x), second = Endless.Give(x);
        Game.Run("drag Grid" + first + " PlayerGrid_5", "drag Grid" + second + " PlayerGrid_6", "frames 15");
        Assert.Equal(new[] { null, null, x2 }, new[] { 5, 6, 9 }.Select(i => data.PlayerRoles[i]));
        Assert.Equal(new[] { Endless.Board(3), Endless.Board(9) }, Endless.Logic.PlayerRoles.Where(r => r.Config.ID == x2));
    }
}

static class AudioManagerExtensions
{
    /// <summary>The clips the audio manager has played (each is loaded on its first play).</summary>
    public static System.Collections.Generic.IEnumerable<string> LoadedClips(this AudioManager audio)
    {
        var clips = (System.Collections.IDictionary)typeof(AudioManager).GetField("m_loadedAudioClipDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(audio);
        return clips.Keys.Cast<string>();
    }
}
