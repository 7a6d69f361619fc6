/*
 * Routes broadcast messages and ad callbacks to UI panels. OnStart installs the ad callbacks,
 * requests a reward video and registers six observers, which OnDestroy removes again. The
 * observers open or reuse panels and unpack positional data arrays. Ad results re-request the next
 * reward video and show ad buttons on whichever panels are open.
 */
using echo.common.container;
using echo.common.structures;

public class HandleMsgSystem : Aspect, IStart, IDestroy
{
    public void OnStart()
    {
        Ads.OnAdsFinished = OnAdsFinished;
        Ads.OnAdsLoaded = OnAdsLoaded;
        Ads.RequestAds(Ads.AdsType.rewardVideo);

        //接受显示角色详情的信息
        MsgManager.Instance.AddObserver("ShowRoleDetail", ObserverShowRoleDetail);
        MsgManager.Instance.AddObserver("BattleStateEnterAttack", ObserverShowFightStart);
        MsgManager.Instance.AddObserver("BattleStateEnterWait", ObserverShowTurnStart);
        MsgManager.Instance.AddObserver("PositionRoleCard", ObserverPositionRoleCard);
        MsgManager.Instance.AddObserver("MoveRoleCardToGrid", ObserverMoveCardToGrid);
        MsgManager.Instance.AddObserver("AdsShowReward", ObserverShowRewardAds);
    }

    public void OnDestroy()
    {
        MsgManager.Instance.RemoveObserver("ShowRoleDetail", ObserverShowRoleDetail);
        MsgManager.Instance.RemoveObserver("BattleStateEnterAttack", ObserverShowFightStart);
        MsgManager.Instance.RemoveObserver("BattleStateEnterWait", ObserverShowTurnStart);
        MsgManager.Instance.RemoveObserver("PositionRoleCard", ObserverPositionRoleCard);
        MsgManager.Instance.RemoveObserver("MoveRoleCardToGrid", ObserverMoveCardToGrid);
        MsgManager.Instance.RemoveObserver("AdsShowReward", ObserverShowRewardAds);
    }

    void ObserverShowRoleDetail(params object[] data)
    {
        UIManager.OpenUI<RoleDetailUI>().Setup(data[0]);
    }

    /// <summary>
    /// The attack state opens the fight-start panel with false and the wait state with true, so one
    /// panel type serves both states, told apart by the flag.
    /// </summary>
    void ObserverShowFightStart(params object[] data)
    {
        UIManager.OpenUI<FightStartUI>().Setup(false);
    }

    void ObserverShowTurnStart(params object[] data)
    {
        UIManager.OpenUI<FightStartUI>().Setup(true);
    }

    /// <summary>
    /// Expects data as [card Transform, target BaseGrid, completion Action]; the effect panel is
    /// reused when already open rather than opened again.
    /// </summary>
    void ObserverMoveCardToGrid(params object[] data)
    {
        BattleEffectUI ui;
        if (UIManager.CheckUI<BattleEffectUI>())
        {
            ui = UIManager.GetUI<BattleEffectUI>();
        }
        else
        {
            ui = UIManager.OpenUI<BattleEffectUI>();
        }
        ui.MoveRoleCardToGrid((UnityEngine.Transform)data[0],
            (BaseGrid)data[1], (System.Action)data[2]);
    }
    /// <summary>
    /// Expects data as [card Transform, Vector3 position, bool]; any other shape fails at the
    /// casts.
    /// </summary>
    void ObserverPositionRoleCard(params object[] data)
    {
        BattleEffectUI ui;
        if (UIManager.CheckUI<BattleEffectUI>())
        {
            ui = UIManager.GetUI<BattleEffectUI>();
        }
        else
        {
            ui = UIManager.OpenUI<BattleEffectUI>();
        }
        ui.PositonRoleCard((UnityEngine.Transform)data[0],
            (UnityEngine.Vector3)data[1], (bool)data[2]);
    }
    void ObserverShowRewardAds(params object[] data)
    {
        Ads.ShowAds(Ads.AdsType.rewardVideo);
    }

    //广告成功播放之后刷新广告
    public void OnAdsFinished(Ads.AdsType _type, string argType = null, double argAmount = 0)
    {
        // Every finished reward video triggers a new request, so one is loading for next time. The
        // reward path runs only when argType is non-null.
        if (_type == Ads.AdsType.rewardVideo)
        {
            Ads.RequestAds(Ads.AdsType.rewardVideo);
            if (argType != null)
            {
                //真正播放了广告
                BattleMono.GetSystem<BaseBattleLogic>().WatchAdsDone();
                MsgManager.Instance.SendMessage("AdsRewardDone");
            }
        }
    }

    /// <summary>
    /// A banner load sets the status panel's padding to 85. A reward-video load shows the ad button
    /// group on the status and trader panels, each only when that panel is open.
    /// </summary>
    public void OnAdsLoaded(Ads.AdsType _type, string argType = null, double argAmount = 0)
    {
        if (_type == Ads.AdsType.banner)
        {
            if (UIManager.CheckUI<PlayerStatusUI>())
            {
                UIManager.GetUI<PlayerStatusUI>().SetUpPadding(85);
            }
        }
        else if (_type == Ads.AdsType.rewardVideo)
        {
            if (UIManager.CheckUI<PlayerStatusUI>())
            {
                UIManager.GetUI<PlayerStatusUI>().ShowADGroup();
            }
            if (UIManager.CheckUI<TraderUI>())
            {
                UIManager.GetUI<TraderUI>().ShowADGroup();
            }
        }
        
    }

    public void OnAdsFailed(Ads.AdsType _type, string argType = null, double argAmount = 0)
    {
        
    }
}
