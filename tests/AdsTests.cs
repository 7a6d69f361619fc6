using UnityEngine;
using Xunit;

// Rewarded ads: the offer every fourth wave and at traders, the gold for watching,
// banner and interstitial calls, through the stand-in ad service.
public class AdsTests
{
    static bool OfferShown => UIManager.GetUI<PlayerStatusUI>().showADGroup.gameObject.activeSelf;

    [Fact]
    public void EveryFourthWaveOffersAnAdThatPaysThreeToFiveGold()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
        for (int wave = 1; wave < 4; wave++)
        {
            Assert.Equal(wave, Endless.Data.Wave);
            Assert.False(OfferShown);
            Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 150");
        }
        Assert.Equal(4, Endless.Data.Wave);
        Assert.True(OfferShown);
        int gold = Endless.Data.Gold;

        Game.Run("call PlayerStatusUI.OnClickShowRewardAds", "frames 2");

        Assert.InRange(Endless.Data.Gold - gold, 3, 5);
        Assert.Equal(Endless.Data.Gold.ToString(), UIManager.GetUI<PlayerStatusUI>().coinTxt.text);
        Assert.False(OfferShown);
        Assert.False(Endless.Data.NeedShowAD);
    }

    [Fact]
    public void AResumedFourthWaveOffersTheAdOnceOneHasLoaded()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
        for (int wave = 1; wave < 4; wave++)
        {
            Game.Run("call PlayerStatusUI.OnClickStartFightBtn", "frames 150");
        }
        Game.Restart();

        // The resumed wave 4 waits before the new start's first video has loaded.
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");

        Assert.Equal(4, Endless.Data.Wave);
        Assert.True(OfferShown);
    }

    [Fact]
    public void ATraderOffersTheAdOnceAndItPays()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartExploreMode", "frames 200");
        // A trader of Chapter1's trader pool, picked as the map maker does, entered as
        // ExploreSystem enters a trader node (not every map has a trader the player can reach).
        string traderID = new MapEventCreator().GetTraderIDByGroup("Trader_Normal", out string[] items, out float priceFix);
        BattleMono.GetSystem<TraderSystem>().StartTrade(traderID, items, priceFix);
        Game.Run("frames 2");
        TraderUI ui = UIManager.GetUI<TraderUI>();
        Assert.True(ui.showADGroup.gameObject.activeSelf);
        int gold = Endless.Data.Gold;

        Game.Run("call TraderUI.OnClickShowRewardAds", "frames 5");

        Assert.InRange(Endless.Data.Gold - gold, 3, 5);
        Assert.False(ui.showADGroup.gameObject.activeSelf);
        // The next video has loaded meanwhile; the trader does not offer it again.
        Assert.True(Ads.IsRewardLoaded);
        ui.ShowADGroup();
        Game.Run("frames 2");
        Assert.False(ui.showADGroup.gameObject.activeSelf);
    }

    [Fact]
    public void BannerPadsTheStatusBarAndInterstitialsShowWhenLoaded()
    {
        Game.Start();
        Game.Run("call StartUI.OnClickStartEndlessMode", "frames 200");
        RectTransform upGroup = UIManager.GetUI<PlayerStatusUI>().upGroup;

        Ads.ShowAds(Ads.AdsType.banner);
        Game.Run("frames 1");
        Assert.True(Ads.IsLoad(Ads.AdsType.banner));
        Assert.Equal(-85, upGroup.offsetMax.y);

        Assert.False(Ads.ShowAds(Ads.AdsType.interstitial));
        Ads.RequestAds(Ads.AdsType.interstitial);
        Assert.False(Ads.IsLoad(Ads.AdsType.interstitial));
        Game.Run("frames 1");
        Assert.True(Ads.ShowAds(Ads.AdsType.interstitial));
        // Closing the interstitial asks for the next one.
        Assert.False(Ads.IsLoad(Ads.AdsType.interstitial));
        Game.Run("frames 1");
        Assert.True(Ads.IsLoad(Ads.AdsType.interstitial));
        Ads.DestoryAds(Ads.AdsType.interstitial);
        Assert.False(Ads.ShowAds(Ads.AdsType.interstitial));
    }
}
