/*
 * Player battlefield slot that places a role's model, records its ID in the battle data at this
 * slot's index and registers it with the battle logic. Dropping onto an occupied slot swaps the
 * two roles. A role arriving with a card first animates the card in, and its model is built when
 * that animation's callback fires. Once placed, three player roles sharing an ID whose Next ID
 * exists in the config merge into one next-level role.
 */
using UnityEngine;
using echo.common.structures;
using System.Collections.Generic;

public class BattleGrid : BaseGrid
{
    public BattleGrid(int index) : base(index)
    {
        // Models sit half a unit above the handler's position.
        this.FixedPos = new Vector3(0, 0.5f, 0);
    }

    public override void OnItemInit(object item)
    {
        base.OnItemInit(item);

        var role = (Role)Item;
        // m_index must be a valid index into BattleData.PlayerRoles.
        BattleMono.GetSystem<BaseBattleLogic>().BattleData.PlayerRoles[m_index] = role.Config.ID;

        // With a card, the model is built in the callback after the card reaches this slot;
        // without one, at once.
        if (role.Card != null)
        {
            Singleton<MsgManager>.Instance.SendMessage(
                    "MoveRoleCardToGrid",
                    role.Card.transform,
                    this,
                    (System.Action)InitRoleModel);
        }
        else
        {
            InitRoleModel();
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

        // Swap: both slots are emptied first, then each takes the other's role; a role sent to a
        // keep slot gets a card at this slot's position so it can fly there.
        if (Item != null)
        {
            object itemLast = Item;
            grid.OnItemExit();
            this.OnItemExit();

            if (grid is KeepGrid)
            {
                ((Role)itemLast).CreatCard(this.handler.transform.position, false);
            }
            grid.OnItemInit(itemLast);

            this.OnItemInit(item);
        }
        else
        {
            grid.OnItemExit();
            this.OnItemInit(item);
        }
    }

    public override void OnItemExit()
    {
        // Expects a Role in Item; afterwards the slot and its battle-data entry are both empty.
        var role = (Role)Item;
        this.Item = null;
        BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles.Remove(role);
        Singleton<MsgManager>.Instance.SendMessage("BattleRemoveUnit", role);
        if (role.Model != null)
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_PickUp", role.Model);
        }

        Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_Miss", 0.2f);

        role.DestroyModel();
        
        role.OnDestory?.Invoke();

        BattleMono.GetSystem<BaseBattleLogic>().BattleData.PlayerRoles[m_index] = null;

        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
    }


    void InitRoleModel()
    {
        var role = (Role)Item;//合成卡片的时候会提前消除模型
        role.InitModel(this.handler.transform.position + FixedPos, this.handler.transform.rotation);
        Singleton<MsgManager>.Instance.SendMessage(
            "BattleShowInfo",
            InfoType.PlayerLifeBar,
            role.Model.transform,
            role);
        role.Camp = eCamp.Player;

        // The Contains check keeps PlayerRoles and the BattleAddUnit message free of duplicates.
        if (!BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles.Contains(role))
        {
            BattleMono.GetSystem<BaseBattleLogic>().PlayerRoles.Add(role);
            Singleton<MsgManager>.Instance.SendMessage("BattleAddUnit", role);
        }

        var nextID = role.Config.Next;
        // Merge check runs only when the role's Next ID exists in RoleCfg.
        if (ConfigManager.CheckConfigByID<RoleCfg>(nextID))
        {
            // This slot is always first, so with two more equal roles grids[1] and grids[2] are
            // the others; a role still flying to its slot has no model yet and waits for its own
            // landing.
            List<BaseGrid> grids = new List<BaseGrid>();
            grids.Add(this);
            foreach (var g in BattleMono.GetSystem<GridSystem>().PlayerGrids)
            {
                if (g.Item != null && g != this && ((Role)g.Item).Model != null)
                {
                    if (((Role)g.Item).Config.ID == role.Config.ID)
                    {
                        grids.Add(g);
                    }
                    // The count includes this slot, so the search stops after two matching slots.
                    if (grids.Count >= 3)
                    {
                        break;
                    }
                }
            }

            // Example: three equal roles in slots 0, 2 and 5, with this being slot 5, give grids
            // [5, 0, 2]; all three are emptied and the new role lands in slot 2.
            if (grids.Count >= 3)
            {
                Debug.Log("合成高级卡片");
                Role _role = new Role();
                _role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(nextID));

                Role role1 = (Role)grids[1].Item;

                Role role2 = (Role)grids[2].Item;

                BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_BuildMiss", role1.Model);
                BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_BuildMiss", role2.Model);

                // All three source slots are emptied before the new role is placed, and
                // grids[2].OnItemInit leads back into this method for it, so a further merge check
                // follows.
                grids[1].OnItemExit();
                grids[2].OnItemExit();

                this.OnItemExit();
                role.DestroyModel();

                grids[2].OnItemInit(_role);
                BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_LevelUp", _role.Model);
                // Stops the exit sound that OnItemExit just played so the level-up sound replaces
                // it.
                if (Singleton<AudioManager>.Instance.CheckAudioSingle("Battle_Miss"))
                {
                    Singleton<AudioManager>.Instance.StopAudioSingle("Battle_Miss");
                }
                Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_LevelUp", 0.2f);
            }
        }
        // The born sound plays only while no level-up sound is playing.
        if (!Singleton<AudioManager>.Instance.CheckAudioSingle("Battle_LevelUp"))
        {
            Singleton<AudioManager>.Instance.PlayOnceSingle("Battle_Born", 0.2f);
        }

        // Skips the born effect when the role has no model.
        if (role.Model != null)
        {
            BattleMono.GetSystem<EffectSystem>().NewEffect("Prefab/VFX/VFX_Born", role.Model);
        }

        role.CanReap = false;
        role.PropertyGroup.ResetPropertys();
        role.PropertyGroup.ResetDynamicPropertys();

        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
    }


    public override void OnGridCheck()
    {
        Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        // Clears every highlight, then shows only this slot's hint node.
        this.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(true);
    }
}
