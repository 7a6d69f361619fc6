/*
 * Shows the shop slots and the lock state. Setup, run from OnOpen, fills every slot with the
 * player's class counts from GridSystem and reads the stored lock flag. The "RefreshShopItem"
 * message refills a single slot by index, and the coin message recolors the refresh label.
 */
using echo.common.structures;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ShopUI : UIBase
{
    public ShopItem[] shopItems;

    public Button refreshBtn;
    public Text refreshTxt;

    public Image lockImg;
    public Sprite lockSprite;
    public Sprite unLockSprite;

    public override void OnOpen()
    {
        base.OnOpen();

        Singleton<MsgManager>.Instance.AddObserver("RefreshShopItem", ObserverRefreshShopItem);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin", ObserverRefreshCoin);
        Setup();

        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();

        Singleton<MsgManager>.Instance.RemoveObserver("RefreshShopItem", ObserverRefreshShopItem);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin", ObserverRefreshCoin);

        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    void Setup()
    {
        Dictionary<string, int> playerClassCount = BattleMono.GetSystem<GridSystem>().GetPlayerClassCount();
        for (int i = 0; i < shopItems.Length; ++i)
        {
            shopItems[i].Setup(i, playerClassCount);
        }

        // The lock icon mirrors BattleData.Locked.
        lockImg.sprite = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Locked ? lockSprite : unLockSprite;
        ObserverRefreshCoin(null);
    }

    void ObserverRefreshShopItem(object[] msg)
    {
        Dictionary<string, int> playerClassCount = BattleMono.GetSystem<GridSystem>().GetPlayerClassCount();
        int shopIndex = ((int)msg[0]);
        // Indexes at or beyond the slot count are ignored.
        if (shopIndex < shopItems.Length)
        {
            shopItems[shopIndex].Setup(shopIndex, playerClassCount);
        }
    }

    //刷新商店
    public void OnClickRefresh()
    {
        BattleMono.GetSystem<BaseBattleLogic>().Btn_FreshShop();

        // Sets the unlocked icon directly, without reading BattleData.Locked.
        lockImg.sprite =  unLockSprite;
    }

    public void OnClickLock()
    {
        // Flips the stored flag, then redraws the icon from the new value.
        BattleMono.GetSystem<BaseBattleLogic>().BattleData.Locked = !BattleMono.GetSystem<BaseBattleLogic>().BattleData.Locked;
        lockImg.sprite = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Locked ? lockSprite : unLockSprite;
    }

    public void ObserverRefreshCoin(object[] data)
    {
        // The refresh label turns red when CheckCoin(2) fails. This is checked on open and on
        // every coin message.
        if (BattleMono.GetSystem<BaseBattleLogic>().CheckCoin(2))
        {
            refreshTxt.color = Color.white;
        }
        else
        {
            refreshTxt.color = Color.red;
        }
    }
}
