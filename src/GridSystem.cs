/*
 * Holds the board slots for one battle: 30 player, 30 enemy and 8 keep slots plus one sell slot.
 * All of them are built in the constructor, and scene handlers are attached later by index through
 * BindGridHandler. Three broadcast messages toggle hint and visual nodes on the bound handlers. A
 * new role goes to a free keep slot before a free player slot; with none free it can only merge,
 * where two placed roles sharing its config ID plus the new role become one role of the Next
 * config. Random remove, upgrade and downgrade draw from keep and player slots.
 */
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;
using UnityEngine;


public class GridSystem : Aspect, IStart, IDestroy
{
    public const int NumPlayerGrid = 30;
    public const int NumEnemyGrid = 30;
    public const int NumKeepGrid = 8;

    public List<BaseGrid> PlayerGrids { get; private set; }
    public List<BaseGrid> EnemyGrids { get; private set; }
    public List<BaseGrid> KeepGrids { get; private set; }

    public BaseGrid SellGrid { get; private set; }

    public GridSystem()
    {
        PlayerGrids = new List<BaseGrid>();
        EnemyGrids = new List<BaseGrid>();
        KeepGrids = new List<BaseGrid>();

        SetupGrids();
    }

    public void OnStart()
    {
        MsgManager.Instance.AddObserver("BattleClearCheckGrid", ObserverClearCheckGrid);
        MsgManager.Instance.AddObserver("BattleShowGrid", ObserverBattleShowGrid);
        MsgManager.Instance.AddObserver("BattleHideGrid", ObserverBattleHideGrid);
    }

    public void OnDestroy()
    {
        MsgManager.Instance.RemoveObserver("BattleClearCheckGrid", ObserverClearCheckGrid);
        MsgManager.Instance.RemoveObserver("BattleShowGrid", ObserverBattleShowGrid);
        MsgManager.Instance.RemoveObserver("BattleHideGrid", ObserverBattleHideGrid);
    }

    /// <summary>
    /// Turns off the check-hint node on player, keep and sell slots; enemy slots are left alone,
    /// and slots with no bound handler are skipped.
    /// </summary>
    void ObserverClearCheckGrid(params object[] data)
    {
        for (int i = 0; i < PlayerGrids.Count; i++)
        {
            var grid = PlayerGrids[i];
            if (grid.handler != null)
            {
                grid.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < KeepGrids.Count; i++)
        {
            var grid = KeepGrids[i];
            if (grid.handler != null)
            {
                grid.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(false);
            }
        }
        if (SellGrid.handler != null)
        {
            SellGrid.handler.GetNode((int)GridNode.vfxCheckHint).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only player slots have their visual node shown here and hidden in ObserverBattleHideGrid;
    /// enemy, keep and sell slots keep whatever state they had.
    /// </summary>
    void ObserverBattleShowGrid(params object[] data)
    {
        for (int i = 0; i < PlayerGrids.Count; i++)
        {
            var grid = PlayerGrids[i];
            if (grid.handler != null)
            {
                grid.handler.GetNode((int)GridNode.visual).gameObject.SetActive(true);
            }
        }
    }

    void ObserverBattleHideGrid(params object[] data)
    {
        for (int i = 0; i < PlayerGrids.Count; i++)
        {
            var grid = PlayerGrids[i];
            if (grid.handler != null)
            {
                grid.handler.GetNode((int)GridNode.visual).gameObject.SetActive(false);
            }
        }
    }

    void SetupGrids()
    {
        for (int i = 0; i < NumPlayerGrid; i++)
        {
            PlayerGrids.Add(new BattleGrid(i));
        }
        for (int i = 0; i < NumEnemyGrid; i++)
        {
            EnemyGrids.Add(new EnemyGrid(i));
        }
        for (int i = 0; i < NumKeepGrid; i++)
        {
            KeepGrids.Add(new KeepGrid(i));
        }
        SellGrid = new SellGrid(0);
    }

    /// <summary>
    /// Any type other than player, enemy or keep, GridType.none included, binds to the sell slot
    /// and ignores index. For the three listed types, an index outside that list's size (0–29 or
    /// 0–7) throws from the List indexer.
    /// </summary>
    public void BindGridHandler(GridType gridType, BaseGridHandler gridHandler, int index)
    {
        switch (gridType)
        {
            case GridType.player:
                PlayerGrids[index].SetGridHandler(gridHandler);
                break;
            case GridType.enemy:
                EnemyGrids[index].SetGridHandler(gridHandler);
                break;
            case GridType.keep:
                KeepGrids[index].SetGridHandler(gridHandler);
                break;
            default:
                SellGrid.SetGridHandler(gridHandler);
                break;
        }
    }

    public void UnbindHandler(GridType gridType, BaseGridHandler gridHandler, int index)
    {
    }

    /// <summary>
    /// Sums a weight per class over player and keep slots: level 1 counts 1, level 2 counts 3, and
    /// any other level counts 0 but still adds the class key. Example: two level-1 roles and one
    /// level-2 role of class A give A = 1 + 1 + 3 = 5.
    /// </summary>
    public Dictionary<string, int> GetPlayerClassCount()
    {
        Dictionary<string, int> classCount = new Dictionary<string, int>();
        int weight = 0;
        for (int i = 0; i < PlayerGrids.Count; i++)
        {
            if (PlayerGrids[i].Item is Role role)
            {
                weight = 0;
                if (role.Config.Level == 1)
                {
                    weight = 1;
                }
                else if (role.Config.Level == 2)
                {
                    weight = 3;
                }
                if (classCount.ContainsKey(role.Config.Class))
                {
                    classCount[role.Config.Class] += weight;
                }
                else
                {
                    classCount.Add(role.Config.Class, weight);
                }
            }
        }
        for (int i = 0; i < KeepGrids.Count; i++)
        {
            if (KeepGrids[i].Item is Role role)
            {
                weight = 0;
                if (role.Config.Level == 1)
                {
                    weight = 1;
                }
                else if (role.Config.Level == 2)
                {
                    weight = 3;
                }
                if (classCount.ContainsKey(role.Config.Class))
                {
                    classCount[role.Config.Class] += weight;
                }
                else
                {
                    classCount.Add(role.Config.Class, weight);
                }
            }
        }
        return classCount;
    }

    /// <summary>
    /// Searches only when the Next config exists, and otherwise returns false with a null array. It
    /// collects up to two placed roles whose config ID equals the incoming role's, which makes up
    /// the third. Player slots are scanned for none or player, then keep slots for none or keep
    /// unless the player scan already filled both entries. On false the array may still hold one
    /// match.
    /// </summary>
    bool CheckUpgradeRole(GridType gridType, Role role, out BaseGrid[] checkedGrids)
    {
        bool completeCollect = false;
        if (ConfigManager.CheckConfigByID<RoleCfg>(role.Config.Next))
        {
            int checkCount = 0;
            checkedGrids = new BaseGrid[2];
            //在指定网格内检查是否NEXT等级满足要求
            if (gridType == GridType.none || gridType == GridType.player)
            {
                foreach (var grid in PlayerGrids)
                {
                    if (grid.Item != null)
                    {
                        if (((Role)grid.Item).Config.ID == role.Config.ID)
                        {
                            checkedGrids[checkCount++] = grid;
                        }
                        if (checkCount >= checkedGrids.Length)
                        {
                            completeCollect = true;
                            break;
                        }
                    }
                }
            }

            if (!completeCollect && (gridType == GridType.none || gridType == GridType.keep))
            {
                foreach (var grid in KeepGrids)
                {
                    if (grid.Item != null)
                    {
                        if (((Role)grid.Item).Config.ID == role.Config.ID)
                        {
                            checkedGrids[checkCount++] = grid;
                        }
                        if (checkCount >= checkedGrids.Length)
                        {
                            break;
                        }
                    }
                }
            }

            return checkCount >= checkedGrids.Length;
        }
        checkedGrids = null;
        return false;
    }

    /// <summary>
    /// Turns three roles into one. The Next-config role goes into the first found slot and the
    /// second found slot is left empty. The cards of both placed roles and of the incoming role are
    /// destroyed before the slots are emptied and the first is refilled.
    /// </summary>
    void UpgradeRole(Role role, BaseGrid[] upgradeGrids)
    {
        //生成新角色
        Role upgradeRole = new Role();
        upgradeRole.OnInit(ConfigManager.GetConfigByID<RoleCfg>(role.Config.Next));
        //检查并清除依次的等级的角色
        Role role1 = (Role)upgradeGrids[0].Item;
        Role role2 = (Role)upgradeGrids[1].Item;
        role1.DestroyCard();
        role2.DestroyCard();
        role.DestroyCard();
        upgradeGrids[0].OnItemExit();
        upgradeGrids[1].OnItemExit();
        upgradeGrids[0].OnItemInit(upgradeRole);
        AudioManager.Instance.PlayOnceSingle("Battle_LevelUp", 0.2f);
    }

    /// <summary>
    /// The role built here is only a search key and is never placed itself; on a successful merge
    /// its DestroyCard is called and the upgraded role fills a found slot.
    /// </summary>
    public bool CheckAndUpgradeRole(string roleID)
    {
        Role role = new Role();
        var config = ConfigManager.GetConfigByID<RoleCfg>(roleID);
        role.OnInit(config);
        return CheckAndUpgradeRole(GridType.none, role);
    }

    public bool CheckAndUpgradeRole(GridType gridType, Role role)
    {
        bool complete = false;
        if (CheckUpgradeRole(gridType, role, out BaseGrid[] upgradeGrids))
        {
            UpgradeRole(role, upgradeGrids);
            complete = true;
        }
        return complete;
    }

    public bool AddRoleToPlayer(string roleID)
    {
        // The || short-circuits, so player slots are tried only when the keep attempt found
        // neither a free slot nor a merge.
        return AddRoleToPlayerKeep(roleID) || AddRoleToPlayerBattle(roleID);
    }

    public bool AddRoleToPlayerKeep(string roleID)
    {
        return AddRoleToPlayerKeep(roleID, Vector3.zero);
    }

    /// <summary>
    /// A startPos of Vector3.zero counts as no position given: the card then spawns at the free
    /// slot's handler position when that slot has a handler. A caller therefore cannot ask for the
    /// exact world origin.
    /// </summary>
    public bool AddRoleToPlayerKeep(string roleID, Vector3 startPos)
    {
        bool complete = false;
        var config = ConfigManager.GetConfigByID<RoleCfg>(roleID);
        //暂时只添加在非战斗格子上（人数控制）
        Role role = new Role();
        role.OnInit(config);
        //寻找一个可以放下的空格子
        foreach (var grid in KeepGrids)
        {
            if (grid.Item == null)
            {
                if (startPos == Vector3.zero && grid.handler != null)
                {
                    startPos = grid.handler.transform.position;
                }
                role.CreatCard(startPos, true);
                grid.OnItemInit(role);
                complete = true;
                break;
            }
        }
        // With every keep slot full, the role can only merge with matching roles in keep slots,
        // not player slots.
        if (!complete)
        {
            return CheckAndUpgradeRole(GridType.keep, role);
        }
        return complete;
    }

    /// <summary>
    /// Unlike the keep path, the role is assigned straight to Item, with no card created and no
    /// OnItemInit call. When no player slot is empty, it can only merge with matching roles in
    /// player slots.
    /// </summary>
    public bool AddRoleToPlayerBattle(string roleID)
    {
        bool complete = false;
        var config = ConfigManager.GetConfigByID<RoleCfg>(roleID);
        Role role = new Role();
        role.OnInit(config);
        foreach (var grid in PlayerGrids)
        {
            if (grid.Item == null)
            {
                grid.Item = role;
                complete = true;
                break;
            }
        }
        if (!complete)
        {
            return CheckAndUpgradeRole(GridType.player, role);
        }
        return complete;
    }

    /// <summary>
    /// Returns the removed role's config, or null when no keep or player slot holds a role. Only
    /// roles in keep slots have their card destroyed before the slot is emptied.
    /// </summary>
    public RoleCfg RemovePlayerRandomRole()
    {

        BaseGrid item = GetRandomPlayerGrid();
        if (item != null)
        {
            RoleCfg config = ((Role)item.Item).Config;
            if (item is KeepGrid)
            {
                ((Role)item.Item).DestroyCard();
            }
            item.OnItemExit();
            return config;
        }
        return null;
    }

    /// <summary>
    /// Picks a random role below level 3, replaces it in place with a fresh role of its Next
    /// config, and returns the old config. If the picked role has no Next config, null is returned
    /// without trying another candidate.
    /// </summary>
    public RoleCfg UpgradePlayerRandomRole()
    {
        BaseGrid item = GetRandomPlayerGrid((grid) => (((Role)grid.Item).Config.Level < 3));
        if (item != null)
        {
            RoleCfg config = ((Role)item.Item).Config;
            if (ConfigManager.CheckConfigByID<RoleCfg>(config.Next))
            {
                if (item is KeepGrid)
                {
                    ((Role)item.Item).DestroyCard();
                }
                item.OnItemExit();
                Role role = new Role();
                role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(config.Next));
                //卡牌需要重新生成新的
                item.OnItemInit(role);
                return config;
            }
            return null;
        }
        return null;
    }

    public RoleCfg DowngradePlayerRandomRole()
    {
        BaseGrid item = GetRandomPlayerGrid((grid) => (((Role)grid.Item).Config.Level > 1));
        if (item != null)
        {
            RoleCfg config = ((Role)item.Item).Config;
            // The lower config ID is built from class and level rather than read from the config:
            // class X at level 3 gives X_2. If no config has that ID, nothing changes and null is
            // returned.
            string preID = config.Class + "_" + (config.Level - 1);
            if (ConfigManager.CheckConfigByID<RoleCfg>(preID))
            {
                if (item is KeepGrid)
                {
                    ((Role)item.Item).DestroyCard();
                }
                item.OnItemExit();
                Role role = new Role();
                role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(preID));
                //卡牌需要重新生成新的
                item.OnItemInit(role);
                return config;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// The condition is called only on slots whose item is a Role, which is why the callers'
    /// lambdas can cast grid.Item to Role directly. Returns null when no slot qualifies.
    /// </summary>
    public BaseGrid GetRandomPlayerGrid(System.Func<BaseGrid, bool> condition = null)
    {
        var roles = new List<BaseGrid>();
        //保留区突出出牌的顺序，放在前面
        foreach (var grid in KeepGrids)
        {
            if (grid.Item != null && grid.Item is Role)
            {
                if (condition == null || condition(grid))
                {
                    roles.Add(grid);
                }
            }
        }
        foreach (var grid in PlayerGrids)
        {
            if (grid.Item != null && grid.Item is Role)
            {
                if (condition == null || condition(grid))
                {
                    roles.Add(grid);
                }
            }
        }
        if (roles.Count > 0)
        {
            return MathUtils.RandomInList(roles);
        }
        return null;
    }

    public void Clear()
    {
        ClearGrids(PlayerGrids);
        ClearGrids(EnemyGrids);
        ClearGrids(KeepGrids);
    }

    /// <summary>
    /// Every occupied slot is cast to Role. Each role is set to Wait, its model and any card object
    /// are destroyed, and then the slot is emptied; the sell slot is not part of Clear.
    /// </summary>
    void ClearGrids(List<BaseGrid> list)
    {
        foreach (var grid in list)
        {
            if (grid.Item != null)
            {
                Role role = (Role)grid.Item;
                role.SetState(eActionState.Wait);
                role.DestroyModel();
                if (role.Card != null)
                {
                    GameObject.Destroy(role.Card);
                }
                grid.OnItemExit();
            }
        }
    }
}
