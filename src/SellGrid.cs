/*
 * Sell slot: dropping a role here empties its source slot and sells the role through the battle
 * logic. When the source has a handler, the role first gets a card at the source and flies here,
 * and the sale and a vanish effect happen when the flight ends. Hovering shows this slot's hint.
 */
using UnityEngine;
using echo.common.structures;



public class SellGrid : BaseGrid
{
    public SellGrid(int index) : base(index)
    {
    }

    public override void OnGridEnter(BaseGrid grid)
    {
        var role = (Role)grid.Item;
        grid.OnItemExit();

        // Without a source handler the role is sold at once with no animation.
        if (grid.handler != null)
        {
            // Keep-slot roles get a card made with true, battle-slot roles with false.
            if (grid is KeepGrid)
            {
                role.CreatCard(grid.handler.transform.position, true);
            }
            else
            {
                role.CreatCard(grid.handler.transform.position, false);
            }
            Singleton<MsgManager>.Instance.SendMessage(
                "MoveRoleCardToGrid",
                role.Card.transform,
                this,
                (System.Action)(() =>
                {
                    BattleMono.GetSystem<BaseBattleLogic>().SellGrid(role);
                    BattleMono.GetSystem<EffectSystem>().NewEffect(
                        "Prefab/VFX/VFX_BuildMiss", this.handler.transform.position, Quaternion.identity);
                }));

        }
        else
        {
            BattleMono.GetSystem<BaseBattleLogic>().SellGrid(role);
        }
    }

    public override void OnGridCheck()
    {
        base.OnGridCheck();
        Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        if (this.handler != null)
        {
            this.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(true);
        }
    }
}
