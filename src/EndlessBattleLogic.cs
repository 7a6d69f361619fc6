/*
 * Battle rules for endless mode, where waves are fought one after another until HP runs out or the
 * wave passes the stored endlessMaxLevel. Progress is kept in EndlessData, which the constructor
 * loads and Setup resumes or creates. It is saved after every result check and on Clear. Enemies
 * for each wave come from a BattleEnemyCreator, and gold between rounds comes from
 * GetNextTurnCoin.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessBattleLogic : BaseBattleLogic
{
    public EndlessData endlessData;
    private BattleEnemyCreator m_creator;

    public EndlessBattleLogic()
    {
        endlessData = GameDataManager.Instance.Load<EndlessData>();
        if (endlessData == null)
        {
            endlessData = new EndlessData();
        }
    }

    public override void Setup()
    {
        base.Setup();
        if (endlessData.BattleData != null)
        {
            LoadBattleData(endlessData.BattleData);
        }
        else
        {
            // A new run gets a fresh BattleData, stored into endlessData so the next save includes
            // it.
            BattleData = new BattleData(1.ToString());
            endlessData.BattleData = BattleData;
        }
        m_creator = new BattleEnemyCreator();
        m_creator.Setup();
        StartRound();
    }

    public override void Clear()
    {
        base.Clear();
        endlessData.BattleData = BattleData;
        GameDataManager.Instance.Save(endlessData);
    }

    public override void CheckBattleResult()
    {
        bool isCheckContinue = true;

        if (BattleData.Hp <= 0)
        {
            GameLose();
            Clear();
            isCheckContinue = false;
        }
        else if (BattleData.Wave > GameDataManager.Instance.BaseSaveData.endlessMaxLevel)
        {
            GameWin();
            // Winning raises the win threshold by five, so the next target is five waves further.
            GameDataManager.Instance.BaseSaveData.endlessMaxLevel += 5;
            GameDataManager.Instance.SaveBaseData();
            isCheckContinue = false;
        }
        // Saved on every outcome; the round continues only when neither the lose nor the win
        // branch fired.
        GameDataManager.Instance.Save(endlessData);
        if (isCheckContinue)
            StartRound();
    }

    public override List<EnemyCreateData> SetupEnemyRoleData()
    {
        return m_creator.CreateEnemyTeamByWave(BattleData.Wave);
    }

    public override int GetNextTurnCoin()
    {
        int coin = GetInterestCoin();
        coin += GetFixedIncome();
        if (BattleData.LastWin)
        {
            // The streak bonus comes from WinGolds keyed by WinCount and a win adds one more coin;
            // a loss uses LoseGolds keyed by LoseCount.
            coin += BattleData.WinCount.GetMaxValueInDic(BattleData.WinGolds);
            coin++;
        }
        else
        {
            coin += BattleData.LoseCount.GetMaxValueInDic(BattleData.LoseGolds);
        }
        // Caps the payout so gold reaches at most 100: Gold 95 with 8 coins gives 5, and gold
        // already above 100 gives 0.
        if (coin + BattleData.Gold > 100)
        {
            coin = Mathf.Max(0, 100 - BattleData.Gold);
        }
        return coin;
    }

    public override int GetFixedIncome()
    {
        return BattleData.Wave.GetMaxValueInDic(BattleData.LevelGolds);
    }

    public override float GetInterest()
    {
        return BattleData.GoldRate;
    }

    public override void AwardFightPrizes(bool lastWin)
    {
        base.AwardFightPrizes(lastWin);
        AddCoin(GetNextTurnCoin());
    }
    public override int GetCurProgress()
    {
        return BattleData.Wave;
    }

    public override int GetMaxProgress()
    {
        return GameDataManager.Instance.BaseSaveData.endlessMaxLevel;
    }
}
