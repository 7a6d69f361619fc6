/*
 * Drives the battle HUD panel by keeping the role count readout and the sell grid in step with
 * MsgManager messages. Start hides the sell area, binds it to the grid system as the sale grid,
 * fills the count text once, then subscribes six handlers. OnDestroy removes the same six
 * subscriptions so that no message reaches a destroyed object. The count group is shown on
 * entering the wait state and hidden on entering attack. The sell grid shows a sell price while a
 * grid is shown.
 */
using echo.common.structures;
using UnityEngine;
using UnityEngine.UI;

public class BattleGroundInfo : MonoBehaviour
{
    public Transform roleCountGroup;
    public SellGridHandler sellGroup;
    public Text curTxt;
    public Text maxTxt;
    public Text priceTxt;

    private void Start()
    {
        sellGroup.gameObject.SetActive(false);
        BattleMono.GetSystem<GridSystem>().BindGridHandler(GridType.sale, sellGroup, 0);

        // Passing null is enough because this handler ignores its argument, and the call fills the
        // text before any refresh message arrives.
        ObserverRefreshTeamCount(null);

        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterWait", ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.AddObserver("BattleStateEnterAttack", ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerTeamCount", ObserverRefreshTeamCount);
        Singleton<MsgManager>.Instance.AddObserver("BattleRestart", ObserverRefreshTeamCount);

        Singleton<MsgManager>.Instance.AddObserver("BattleShowGrid", ObserverShowGrid);
        Singleton<MsgManager>.Instance.AddObserver("BattleHideGrid", ObserverHideGrid);
    }

    private void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterWait", ObserverEnterWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleStateEnterAttack", ObserverQuitWaitState);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerTeamCount", ObserverRefreshTeamCount);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleRestart", ObserverRefreshTeamCount);

        Singleton<MsgManager>.Instance.RemoveObserver("BattleShowGrid", ObserverShowGrid);
        Singleton<MsgManager>.Instance.RemoveObserver("BattleHideGrid", ObserverHideGrid);
	}

    private void ObserverEnterWaitState(object[] msg)
    {
        roleCountGroup.gameObject.SetActive(true);
    }

    private void ObserverQuitWaitState(object[] msg)
    {
        roleCountGroup.gameObject.SetActive(false);
    }

    private void ObserverRefreshTeamCount(object[] msg)
    {
        int count = BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles.Count;
        int max = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Level;
        curTxt.text = count.ToString();
        // A count above the level limit turns the text translucent red, otherwise translucent
        // white; for example, 6 roles at level 5 shows red and 5 at level 5 stays white.
        curTxt.color = count > max ? new Color(1, 0, 0, 0.5f) : new Color(1, 1, 1, 0.5f);
        maxTxt.text = max.ToString();
    }

    private void ObserverShowGrid(object[] msg)
    {
        sellGroup.gameObject.SetActive(true);

        // msg[0] must exist, and any payload that is not a Role shows a price of 0.
        if (msg[0] is Role role)
        {
            priceTxt.text = BattleMono.GetSystem<BaseBattleLogic>().GetSellPrice(role).ToString();
        }
		else
		{
            priceTxt.text = "0";
        }
    }

    private void ObserverHideGrid(object[] msg)
    {
        sellGroup.gameObject.SetActive(false);
    }
}
