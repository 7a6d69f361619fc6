/*
 * Ends a round. On start it resolves the fight outcome, opens the round result UI and awards
 * prizes, then after 2.5 seconds it calls CheckBattleResult.
 */
using UnityEngine;

public class ResultStage : BattleStage
{
    public ResultStage(BaseBattleLogic battleLogic) : base(battleLogic) { }
    public override void OnStageStart()
    {
        time = 2.5f;
        bool isWin = m_battleLogic.HandleFightResult();
        UIManager.OpenUI<RoundResultUI>().Setup(isWin);
        m_battleLogic.AwardFightPrizes(isWin);
    }

    public override void OnStageUpdate()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            // Because of the time > 0 guard, CheckBattleResult fires only on the frame where the
            // timer crosses zero.
            if (time <= 0)
            {
                m_battleLogic.CheckBattleResult();
            }
        }
    }

    public override void OnStageEnd()
    {

    }
}
