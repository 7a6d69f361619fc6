/*
 * Runs the combat phase of a round. On start it trims the player's fielded roles down to
 * BattleData.Level, closes the detail and shop UIs, and starts a 45-second countdown. Each frame
 * it waits 1.25 seconds, then puts every player and enemy role into Prepare and calls its skills'
 * battle-start hook. It also lowers the countdown once per accumulated second and broadcasts the
 * remaining time. Control passes to the Result stage when no player roles are left at the 1.25 s
 * mark, or when the countdown reaches zero.
 */
using UnityEngine;

public class AttackStage : BattleStage
{
    /// <summary>
    /// stageTime measures the 1.25 s lead-in; timeC gathers frame time until a whole second has
    /// passed.
    /// </summary>
    float stageTime = 0;
    float timeC;
    public AttackStage(BaseBattleLogic battleLogic) : base(battleLogic) { }
    public override void OnStageStart()
    {
        // Each pass moves one role off a player grid, either into the first empty keep grid or,
        // when none is free, by selling it. The loop ends only once PlayerRoles.Count no longer
        // exceeds Level, so each pass must take one role out of that list; with Level 3 and 5
        // roles, it runs twice.
        while (m_battleLogic.PlayerRoles.Count > m_battleLogic.BattleData.Level)
        {
            BaseGrid playerGrid = null;
            BaseGrid keepGrid = null;
            //迁移人格子 
            foreach (BaseGrid grid in BattleMono.GetSystem<GridSystem>().PlayerGrids)
            {
                if (grid.Item != null)
                {
                    playerGrid = grid;
                    break;
                }
            }
            //保留格子
            foreach (BaseGrid grid in BattleMono.GetSystem<GridSystem>().KeepGrids)
            {
                if (grid.Item == null)
                {
                    keepGrid = grid;
                    break;
                }
            }
            if(keepGrid != null)
            {
                keepGrid.OnGridEnter(playerGrid);
            }
            else
            {
                Role r = (Role)playerGrid.Item;
                playerGrid.OnItemExit();
                m_battleLogic.SellGrid(r);
            }
        }
        // time is the inherited countdown, in whole seconds.
        time = 45;
        UIManager.CloseUI<RoleDetailUI>();
        UIManager.CloseUI<ShopUI>();
        
        MsgManager.Instance.SendMessage("BattleStateEnterAttack");
        timeC=0;
        stageTime = 0;
    }

    public override void OnStageUpdate()
    {
        timeC += Time.deltaTime;
        if (stageTime < 1.25f)
        {
            stageTime += Time.deltaTime;
            if(stageTime >= 1.25f)
            {
                if (m_battleLogic.PlayerRoles.Count <= 0)
                {
                    m_battleLogic.ChangeBattleStage(eBattleStage.Result);
                    return;
                }
                foreach (var item in m_battleLogic.PlayerRoles)
                {
                    item.SetState(eActionState.Prepare);
                    item.SkillGroup.OnBattleStart();
                }
                foreach (var item in m_battleLogic.EnemyRoles)
                {
                    item.SetState(eActionState.Prepare);
                    item.SkillGroup.OnBattleStart();
                }
            }
        }
        if(timeC>= 1)
        {
            // Subtracting 1 instead of resetting to 0 keeps the leftover fraction (1.02 becomes
            // 0.02), so the ticks stay in step with real seconds.
            timeC--;
            time--;
            MsgManager.Instance.SendMessage("RefreshBattleAttackTime", time);
            if (time <= 0)
            {
                m_battleLogic.ChangeBattleStage(eBattleStage.Result);
                return;
                
            }
        }
    }

    public override void OnStageEnd()
    {

    }
}
