/*
 * Enemy slot: an incoming role gets a model unless it already has one, then shows its life bar,
 * joins the monster camp and is registered with the battle logic. Leaving destroys its card and
 * model and unregisters it.
 */
using UnityEngine;
using echo.common.structures;

public class EnemyGrid : BaseGrid
{
    public EnemyGrid(int index) : base(index)
    {
        this.FixedPos = new Vector3(0, 0.5f, 0);
    }
    public override void OnItemInit(object item)
    {

        base.OnItemInit(item);
        Item = item;
        var role = (Role)Item;
        // A role that already has a model keeps it, and no new model is placed.
        if (role.Model == null)
        {
            //not preview model
            role.InitModel(this.handler.transform.position + FixedPos, this.handler.transform.rotation);
        }

        Singleton<MsgManager>.Instance.SendMessage(
            "BattleShowInfo",
            InfoType.EnemyLifeBar,
            role.Model.transform,
            role);

        role.Camp = eCamp.Monster;
        BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles.Add(role);

        Singleton<MsgManager>.Instance.SendMessage("BattleAddUnit", role);
    }

    public override void OnGridClick()
    {
        base.OnGridClick();
        if (Item != null)
        {
            var role = (Role)Item;
            Singleton<MsgManager>.Instance.SendMessage(
                "ShowRoleDetail", role);
        }
    }

    public override void OnItemExit()
    {
        var role = (Role)Item;
        if (role.Card != null)
        {
            Object.Destroy(role.Card);
        }
        // OnDestory fires only when a model existed to destroy.
        if (role.Model != null)
        {
            role.DestroyModel();
            role.OnDestory?.Invoke();
        }
        this.Item = null;
        BattleMono.GetSystem<BaseBattleLogic>().EnemyRoles.Remove(role);
        Singleton<MsgManager>.Instance.SendMessage("BattleRemoveUnit", role);
    }
}
