/*
 * Sets up the preparation phase between fights. On start it announces the phase, refreshes the
 * shop if needed, grants income and re-initialises each player role on its grid with a staggered
 * StartDelay. It then clears the enemy grids and builds new enemy roles from the battle logic's
 * spawn data, scaling their Health and Attack. After 1.25 seconds it opens the shop UI once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitStage : BattleStage
{
    float stageTime = 0;
    public WaitStage(BaseBattleLogic battleLogic) : base(battleLogic) { }
    public override void OnStageStart()
    {
        // 发送消息阶段进入备战
        MsgManager.Instance.SendMessage("BattleStateEnterWait");

        //刷新商店
        m_battleLogic.CheckFreshShop();

        //货币增长
        m_battleLogic.GainFixedInCome();

        //玩家单位初始化
        int createCount = 0;
        List<BaseGrid> grids = BattleMono.GetSystem<GridSystem>().PlayerGrids;
        // Walks the grids from last to first, so the last occupied grid gets StartDelay 1: with
        // grids 0 and 2 occupied, grid 2 gets 1 and grid 0 gets 2.
        for (int i = grids.Count - 1; i >= 0; i--)
        {
            BaseGrid grid = grids[i];
            if (grid.Item != null)
            {
                (grid.Item as Role).StartDelay = ++createCount;
                grid.OnItemInit(grid.Item);
            }
        }

        // 清掉敌方单位
        foreach (BaseGrid grid in BattleMono.GetSystem<GridSystem>().EnemyGrids)
        {
            if (grid.Item != null)
            {
                grid.OnItemExit();
            }
        }

        //创建敌方单位
        createCount = 0;
        List<EnemyCreateData> enemyDatas = m_battleLogic.SetupEnemyRoleData();
        for (int i = 0; i < enemyDatas.Count; i++)
        {
            Role role = new Role();
            // The config id is Name and Star joined by an underscore, so Name "X" with Star 2
            // looks up "X_2".
            role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(enemyDatas[i].Name + "_" + enemyDatas[i].Star));
            //计算属性浮动
            float propertiFix = enemyDatas[i].PropertyFix;
            // PropertyFix scales base Health and Attack with rounding, so 300 × 1.15 gives 345.
            // Current Health is then reset to the new maximum, since OnInit filled it from the
            // unscaled value.
            role.PropertyGroup.Propertys[PropertyType.Health] = Mathf.Round(role.PropertyGroup.Propertys[PropertyType.Health] * propertiFix);
            role.PropertyGroup.DynamicPropertys[PropertyType.Health] = role.PropertyGroup.Propertys[PropertyType.Health];
            role.PropertyGroup.Propertys[PropertyType.Attack] = Mathf.Round(role.PropertyGroup.Propertys[PropertyType.Attack] * propertiFix);
            role.StartDelay = ++createCount;
            // Position indexes EnemyGrids directly, so it has to lie within that list.
            BattleMono.GetSystem<GridSystem>().EnemyGrids[enemyDatas[i].Position].OnItemInit(role);
        }

        MsgManager.Instance.SendMessage("RefreshPlayerIncome");
        MsgManager.Instance.SendMessage("RefreshBattleWave",m_battleLogic.BattleData.Wave.ToString());
        stageTime = 0;
    }

    public override void OnStageUpdate()
    {
        // The stageTime guard stops counting once 1.25 s is reached, so the shop opens on one
        // frame only.
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if(stageTime >= 1.25f)
            {
                UIManager.OpenUI<ShopUI>();
            }
        }
        
    }

    public override void OnStageEnd()
    {

    }
}
