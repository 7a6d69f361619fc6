/*
 * Trader screen. OnOpen subscribes to buy, trade-over and ad-reward messages, and OnClose removes
 * the same three. Setup fills the title, the description and one TraderItem per item ID. It then
 * offers a reward ad if one is loaded, or requests one if not. A buy message clears the bought
 * slot by index, and the trade-over message closes the screen.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class TraderUI : UIBase
{
    public Text titleTxt;
    public Text desTxt;

    public Transform showADGroup;

    public TraderItem[] items;
    private bool m_isAdShown;
    private bool m_showADDirty;
    public override void OnOpen()
    {
        Singleton<MsgManager>.Instance.AddObserver("ExploreTraderBuy", ObserverTraderBuy);
        Singleton<MsgManager>.Instance.AddObserver("ExploreTraderOver", ObserverTraderOver);
        Singleton<MsgManager>.Instance.AddObserver("AdsRewardDone", ObserverAdsRewardDone);
    }
    public override void OnClose()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("ExploreTraderBuy", ObserverTraderBuy);
        Singleton<MsgManager>.Instance.RemoveObserver("ExploreTraderOver", ObserverTraderOver);
        Singleton<MsgManager>.Instance.RemoveObserver("AdsRewardDone", ObserverAdsRewardDone);
    }


    public void Setup(TraderInfoCfg cfg, string[] itemIDs, float priceFix)
    {
        showADGroup.gameObject.SetActive(false);
        titleTxt.text = TextManager.GetText(cfg.Name);
        desTxt.text = TextManager.GetText(cfg.Desc);

        // itemIDs may not be longer than items, or the indexing throws.
        for (int i = 0; i < itemIDs.Length; i++)
        {
            items[i].Setup(i, itemIDs[i], priceFix);
        }
        ShowADGroup();

    }

    public void OnClickFinish()
    {
        BattleMono.GetSystem<TraderSystem>().FinishTrade();
    }
    private void ObserverTraderOver(object[] data)
    {
        Close();
    }
    private void ObserverTraderBuy(object[] data)
    {
        // data[0] must be a boxed int slot index.
        int index = (int)data[0];
        items[index].Clear();
    }

    private void ObserverAdsRewardDone(object[] msg)
    {
        showADGroup.gameObject.SetActive(false);
    }

    public void ShowADGroup()
    {
        // m_isAdShown is never reset here, so once the group has been shown, later Setup calls on
        // this instance do not show it again.
        if (!m_isAdShown)
        {
            if (Ads.IsRewardLoaded)
            {
                if (!showADGroup.gameObject.activeInHierarchy)
                {
                    m_isAdShown = true;
                    m_showADDirty = true;
                    showADGroup.gameObject.SetActive(true);
                }
            }
            else
            {
                // When no ad is loaded the group stays hidden until a later ShowADGroup call finds
                // one ready.
                Ads.RequestAds(Ads.AdsType.rewardVideo);
            }
        }
    }

    public void OnClickShowRewardAds()
    {
        Singleton<MsgManager>.Instance.SendMessage("AdsShowReward");
    }

    private void Update()
    {
        // On the next frame this re-activates the group if it was hidden in between, then clears
        // the flag after that single check.
        if (m_showADDirty)
        {
            if (!showADGroup.gameObject.activeInHierarchy)
            {
                showADGroup.gameObject.SetActive(true);
            }
            m_showADDirty = false;
        }
    }
}
