/*
 * Battle HUD that mirrors the player's level, experience, HP, gold, income, wave and phase timer.
 * It subscribes to MsgManager messages in OnOpen and unsubscribes the same handlers in OnClose, so
 * both lists must be changed together. Setup pulls every value once at open and again on
 * BattleRestart by calling the handlers with a null payload. Entering the wait phase can flag a
 * rewarded-ad offer: ShowADGroup either requests an ad or marks the offer group to be shown in the
 * next Update, and AdsRewardDone clears the flag and hides the group.
 */
using DG.Tweening;
using echo.common.structures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerStatusUI : UIBase
{
    public RectTransform upGroup;
    public Text timeTxt;
    public Image waitImg;
    public Text waveTxt;
    public Button startFightBtn;

    public Transform showADGroup;

    public Slider expSlider;
    public Text levelTxt;
    public Text expTxt;
    public Slider hpSlider;
    public Text hpTxt;
    public Text phaseTxt;
    public Text coinTxt;
    public Text incomeTxt;

    private HandleMsgSystem m_handleMsgSystem;

    /// <summary>
    /// Set by ShowADGroup when a rewarded ad is ready; Update consumes it and activates
    /// showADGroup.
    /// </summary>
    private bool m_showADDirty;
    public override void OnOpen()
    {
        base.OnOpen();

        Singleton<MsgManager>.Instance.AddObserver("BattleRestart", ObserverBattleRestart);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerExp", ObserverRefreshExp);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerHP", ObserverRefreshHP);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin", ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerIncome", ObserverRefreshIncome);
        Singleton<MsgManager>.Instance.AddObserver("RefreshBattleAttackTime", ObserverRefreshTime);
        // Attack and wait countdowns share one handler, and both must pass a float in msg[0].
        Singleton<MsgManager>.Instance.AddObserver("RefreshBattleWaitTime", ObserverRefreshTime);
        Singleton<MsgManager>.Instance.AddObserver("RefreshBattleWave", ObserverRefreshWave);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterWait", ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterAttack", ObserverQuitWaitState);

        Singleton<MsgManager>.Instance.AddObserver("AdsRewardDone", ObserverAdsRewardDone);
        Setup();
    }

    public override void OnClose()
    {
        base.OnClose();

        Singleton<MsgManager>.Instance.RemoveObserver("BattleRestart", ObserverBattleRestart);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerExp", ObserverRefreshExp);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerHP", ObserverRefreshHP);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin", ObserverRefreshCoin);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerIncome", ObserverRefreshIncome);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshBattleAttackTime", ObserverRefreshTime);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshBattleWaitTime", ObserverRefreshTime);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshBattleWave", ObserverRefreshWave);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterWait", ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterAttack", ObserverQuitWaitState);

        Singleton<MsgManager>.Instance.RemoveObserver("AdsRewardDone", ObserverAdsRewardDone);
    }

    void ObserverBattleRestart(object[] msg)
    {
        Setup();
    }

    void ObserverRefreshExp(object[] msg)
    {
        levelTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Level.ToString();
        int lv = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Level;
        // Below level 10 the bar shows progress inside the current level, with ExpLevels treated
        // as cumulative thresholds. For example, at level 2 with ExpLevels[1]=6, ExpLevels[2]=12
        // and Exp 8, the bar reads 2/6.
        if (lv < 10)
        {
            int preThresh = 0;
            int curExp = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Exp;
            // Level 0 has no earlier threshold, so the base stays 0.
            if (lv > 0)
            {
                preThresh = BattleMono.GetSystem<BaseBattleLogic>().BattleData.ExpLevels[lv - 1];
            }
            int levelExp = curExp - preThresh;
            int needExp = BattleMono.GetSystem<BaseBattleLogic>().BattleData.ExpLevels[lv] - preThresh;
            expSlider.value = levelExp * 1.0f / needExp;
            expTxt.text = levelExp + "/" + needExp;
        }
        else
        {
            // At level 10 or above the bar is shown full and the count text is blanked.
            expSlider.value = 1.0f;
            expTxt.text = "";
        }
    }

    void ObserverRefreshHP(object[] msg)
    {
        // Hp is scaled against 30, so 15 HP fills half the bar.
        hpSlider.value = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Hp / 30.0f;
        hpTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Hp.ToString();
    }

    void ObserverRefreshCoin(object[] msg)
    {
        coinTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Gold.ToString();
        // The income label is refreshed together with gold on every coin change.
        ObserverRefreshIncome(null);
    }

    void ObserverRefreshIncome(object[] msg)
    {
        incomeTxt.text = "+" + BattleMono.GetSystem<BaseBattleLogic>().GetNextTurnCoin();
    }

    void ObserverRefreshTime(object[] msg)
    {
        // Casts msg[0] to float, so this handler cannot take a null payload.
        timeTxt.text = ((float)msg[0]).ToString();
    }

    void ObserverRefreshWave(object[] msg)
    {
        waveTxt.text = TextManager.GetText("UI_Wave") + " " + BattleMono.GetSystem<BaseBattleLogic>().GetCurProgress() + "/" +
                       BattleMono.GetSystem<BaseBattleLogic>().GetMaxProgress();
    }


    void ObserverEnterWaitState(object[] msg)
    {
        startFightBtn.gameObject.SetActive(true);
        // Waves divisible by 4 (0, 4, 8 and so on) flag an ad offer. The flag stays set until
        // AdsRewardDone clears it.
        if (BattleMono.GetSystem<BaseBattleLogic>().BattleData.Wave % 4 == 0)
        {
            BattleMono.GetSystem<BaseBattleLogic>().BattleData.NeedShowAD = true;
        }

        ShowADGroup();
        waitImg.gameObject.SetActive(true);
        timeTxt.gameObject.SetActive(false);
        phaseTxt.text = TextManager.GetText("UI_WaitState");
    }

    void ObserverQuitWaitState(object[] msg)
    {
        startFightBtn.gameObject.SetActive(false);
        waitImg.gameObject.SetActive(false);
        timeTxt.gameObject.SetActive(true);
        phaseTxt.text = TextManager.GetText("UI_FightState");
    }

    void ObserverAdsRewardDone(object[] msg)
    {
        // Clearing the flag stops later wait phases from showing the group again until another
        // qualifying wave.
        BattleMono.GetSystem<BaseBattleLogic>().BattleData.NeedShowAD = false;
        showADGroup.gameObject.SetActive(false);
    }

    void Setup()
    {
        // Set directly because ObserverRefreshTime needs a payload, and Setup has none to give it.
        timeTxt.text = "40";
        ObserverRefreshExp(null);
        ObserverRefreshHP(null);
        ObserverRefreshCoin(null);
        ObserverRefreshWave(null);
        // Setup always starts in the wait-phase layout: start button and wait image on, timer
        // hidden.
        ObserverEnterWaitState(null);
        ShowADGroup();
    }

    public void OnClickStartFightBtn()
    {
        BattleMono.GetSystem<BaseBattleLogic>().StartFight();
    }

    public void OnClickShowRewardAds()
    {
        // Only requests the ad; the group is hidden later, when AdsRewardDone arrives.
        Singleton<MsgManager>.Instance.SendMessage("AdsShowReward");
    }

    public void OnClickSettingBtn()
    {
        UIManager.OpenUI<SettingUI>();
    }

    public void SetUpPadding(float padding)
    {
        // Lowers the top edge by padding by setting offsetMax.y to -padding.
        upGroup.offsetMax = new Vector2(upGroup.offsetMin.x, -padding);
    }

    public void ShowADGroup()
    {
        // Does nothing unless NeedShowAD is set. If an ad is loaded, the group appears on the next
        // Update. Otherwise a rewarded video is requested and the group stays hidden until a later
        // call, such as the next wait phase or a restart, finds it loaded.
        if (BattleMono.GetSystem<BaseBattleLogic>().BattleData.NeedShowAD)
        {
            if (Ads.IsRewardLoaded)
            {
                m_showADDirty = true;
            }
            else
            {
                Ads.RequestAds(Ads.AdsType.rewardVideo);
            }
        }
    }

    private void Update()
    {
        if (m_showADDirty)
        {
            // Activates only when not already shown; the flag is cleared either way, so this runs
            // once per request.
            if (!showADGroup.gameObject.activeInHierarchy)
            {
                showADGroup.gameObject.SetActive(true); 
            }

            m_showADDirty = false;
        }
    }
}
