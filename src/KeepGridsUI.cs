/*
 * Keep-row panel: on open it binds each child slot view under keepGridsParent to the matching keep
 * grid in GridSystem and replays any item that grid already holds. Afterwards it tints expCostTxt
 * from the player's gold each time a RefreshPlayerCoin message arrives.
 */
using UnityEngine.UI;
using UnityEngine;
using echo.common.structures;

public class KeepGridsUI : UIBase
{
    public Color usableColor, disableColor;

    public Transform keepGridsParent;
    public BaseGridHandler sellGridHandler;
    public Text expCostTxt;

    public override void OnOpen()
    {
        base.OnOpen();

        // Child i is bound to keep grid i, so KeepGrids must hold at least as many entries as
        // keepGridsParent has children.
        for (int i = 0; i < keepGridsParent.childCount; i++)
        {
            BattleMono.GetSystem<GridSystem>().BindGridHandler(GridType.keep,
                keepGridsParent.GetChild(i).GetComponent<BaseGridHandler>(), i);
            var grid = BattleMono.GetSystem<GridSystem>().KeepGrids[i];
            if (grid.Item != null)
            {
                BattleMono.GetSystem<GridSystem>().KeepGrids[i].OnItemInit(grid.Item);
            }
        }

        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin", ObserverRefreshCoin);
    }

    public override void OnClose()
    {
        base.OnClose();
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin", ObserverRefreshCoin);
    }

    void ObserverRefreshCoin(object[] msg)
    {
        // Gold of 5 or more picks usableColor, and 4 or less picks disableColor.
        expCostTxt.color = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Gold >= 5 ? usableColor : disableColor;
    }

    public void OnClickShopBtn()
    {
        UIManager.OpenUI<ShopUI>();
    }

    public void OnClickAddExpBtn()
    {
        BattleMono.GetSystem<BaseBattleLogic>().Btn_AddExp();
    }
}
