/*
 * Reserve slot that holds roles as cards rather than models. Placing a role records its ID in the
 * keep-roles battle data, removes its model, animates its card onto the slot and then checks
 * whether three reserve roles share an ID and can merge into the config's Next role. Dropping a
 * role from another slot swaps contents, and a battle-slot role gets a card first. Slots without a
 * handler skip the card work and check merges at once.
 */
using UnityEngine;
using echo.common.structures;

public class KeepGrid : BaseGrid
{
    public KeepGrid(int index) : base(index)
    {

    }

    public override void OnItemInit(object item)
    {
        base.OnItemInit(item);
        var role = (Role)Item;
        BattleMono.GetSystem<BaseBattleLogic>().BattleData.KeepRoles[m_index] = role.Config.ID;
        if (this.handler != null)
        {
            // A role arriving without a card gets one at this slot.
            if (role.Card == null)
                role.CreatCard(this.handler.transform.position, true);

            //play animation
            Singleton<MsgManager>.Instance.SendMessage(
                "MoveRoleCardToGrid",
                role.Card.transform,
                this,
                (System.Action)(() => 
            {
                // After the flight the card is parented to the slot and centered, and only then is
                // the merge check run.
                role.Card.transform.SetParent(this.handler.transform);
                role.Card.transform.localPosition = Vector3.zero;

                CheckUpgradeRoles();
            }));
        }
        else
        {
            CheckUpgradeRoles();
        }

        // The model is destroyed right away, while the card flight may still be pending.
        role.DestroyModel();
        role.Camp = eCamp.None;
    }

    private void CheckUpgradeRoles()
    {
        var role = (Role)Item;
        var nextID = role.Config.Next;
        if (ConfigManager.CheckConfigByID<RoleCfg>(nextID))
        {
            System.Collections.Generic.List<BaseGrid> grids = new System.Collections.Generic.List<BaseGrid>();
            grids.Add(this);

            // emptyGrid becomes the first matching slot in KeepGrids order, which may be this one,
            // and receives the merged role.
            BaseGrid emptyGrid = null;
            foreach (var g in BattleMono.GetSystem<GridSystem>().KeepGrids)
            {
                if (g.Item != null)
                {
                    if (((Role)g.Item).Config.ID == role.Config.ID)
                    {
                        if (emptyGrid == null)
                        {
                            emptyGrid = g;
                        }
                        // This slot is already first in grids, so it is not added twice.
                        if (g == this) continue;
                        grids.Add(g);
                    }
                    if (grids.Count >= 3)
                    {
                        break;
                    }
                }
            }

            // Example: matches in slots 1, 3 and 4, with this being slot 4, give grids [4, 1, 3]
            // and emptyGrid slot 1, where the new role goes after all three are emptied.
            if (grids.Count >= 3)
            {
                Debug.Log("合成高级卡片");
                Role _role = new Role();
                _role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(nextID));

                Role role1 = (Role)grids[1].Item;

                Role role2 = (Role)grids[2].Item;

                // Cards are destroyed here because this class's OnItemExit only clears the slot.
                role1.DestroyCard();
                role2.DestroyCard();
                role.DestroyCard();

                grids[1].OnItemExit();
                grids[2].OnItemExit();
                this.OnItemExit();
                
                emptyGrid.OnItemInit(_role);

                Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_LevelUp",0.2f);
            }
        }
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

    public override void OnGridEnter(BaseGrid grid)
    {
        object item = grid.Item;

        grid.OnItemExit();

        // The source is emptied first; a role leaving a battle slot gets a card at that slot so it
        // can fly here.
        var _role = (Role)item;

        if (this.handler != null)
        {
            if (grid is BattleGrid)
                _role.CreatCard(grid.handler.transform.position, false);
        }

        // When occupied, this slot's role moves to the source grid before the incoming role is
        // placed.
        if (Item != null)
        {
            object itemLast = Item;
            this.OnItemExit();
            grid.OnItemInit(itemLast);
        }

        this.OnItemInit(item);

    }

    public override void OnItemExit()
    {
        // Only the slot and its battle-data entry are cleared; the role's card is left to the
        // caller.
        Item = null;

        BattleMono.GetSystem<BaseBattleLogic>().BattleData.KeepRoles[m_index] = null;
    }

    public override void OnGridCheck()
    {
        Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        if (this.handler != null)
        {
            // Slots without a handler have no hint node to show.
            this.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(true);
        }
    }
}
