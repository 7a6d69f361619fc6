/*
 * Battle rules for explore mode, where the player moves across a node map between fights. Run
 * state lives in ExploreData: the map ID, the current and explored nodes, and the income and
 * interest modifiers. Setup builds the map, resumes or starts a run and shows the map.
 * CheckBattleResult ends the run on defeat or at the end node and otherwise returns to the map.
 * SaveGame copies node progress from ExploreSystem into ExploreData before saving it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExploreBattleLogic : BaseBattleLogic
{
    private ExploreData m_exploreData;
    private BattleEnemyCreator m_creator;

    public ExploreBattleLogic()
    {
        m_exploreData = GameDataManager.Instance.Load<ExploreData>();
        if (m_exploreData == null)
        {
            m_exploreData = new ExploreData()
            {
                MapUID = DateTime.Now.Ticks
            };
        }
    }

    public override void Setup()
    {
        // The map is set up before base.Setup and before saved node progress is restored onto it.
        Container.GetAspect<ExploreSystem>().Setup("Chapter1", m_exploreData.MapUID);
        UIManager.CloseUI<ExploreMapUI>();

        base.Setup();

        if (m_exploreData.BattleData != null)
        {
            LoadBattleData(m_exploreData.BattleData);
            // Resuming copies the saved current node and explored list back into ExploreSystem.
            Container.GetAspect<ExploreSystem>().CurNodeIndex = m_exploreData.curNode;
            Container.GetAspect<ExploreSystem>().ExploredNodes = m_exploreData.exploredNodes;
        }
        else
        {
            BattleData = new BattleData(1.ToString());
            m_exploreData.BattleData = BattleData;
        }
        m_creator = new BattleEnemyCreator();
        m_creator.Setup();
        
        UIManager.OpenUI<ExploreMapUI>().ShowExploreMap();
    }

    public override void Clear()
    {
        base.Clear();
        m_exploreData.BattleData = BattleData;
        // Resets the run in both the save data and ExploreSystem: no current node, nothing
        // explored, a new map ID, income 0 and interest 10.
        m_exploreData.curNode = -1;
        m_exploreData.exploredNodes.Clear();
        m_exploreData.MapUID = DateTime.Now.Ticks;
        m_exploreData.income = 0;
        m_exploreData.interest = 10;
        Container.GetAspect<ExploreSystem>().CurNodeIndex = -1;
        Container.GetAspect<ExploreSystem>().ExploredNodes.Clear();

        GameDataManager.Instance.Save(m_exploreData);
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
        else if (Container.GetAspect<ExploreSystem>().IsEndNode)
        {
            GameWin();
            Clear();
            isCheckContinue = false;
        }
        // Runs after any Clear, so the saved node state is the reset one.
        SaveGame();
        if (isCheckContinue)
            UIManager.GetUI<ExploreMapUI>().ShowExploreMap();
    }

    public override void GameWin()
    {
        UIManager.OpenUI<ExploreResultUI>().Setup(true);
    }

    public override void GameLose()
    {
        UIManager.OpenUI<ExploreResultUI>().Setup(false);
    }

    public override void StartRound()
    {
        base.StartRound();
        UIManager.GetUI<ExploreMapUI>().HideExploreMap();
    }

    public override void GameWinContinue()
    {
        Restart();
    }

    public override List<EnemyCreateData> SetupEnemyRoleData()
    {
        // With no current node there are no enemies to create.
        if (Container.GetAspect<ExploreSystem>().CurNode != null)
            return Container.GetAspect<ExploreSystem>().CurNode.EnemyCreateData;
        return new List<EnemyCreateData>();
    }

    public override int GetNextTurnCoin()
    {
        return GetInterestCoin() + GetFixedIncome();
    }

    public override int GetFixedIncome()
    {
        // A base income of 1 plus the accumulated income modifier, which SetBaseParameter keeps at
        // or above 0.
        return 1 + m_exploreData.income;
    }

    public override float GetInterest()
    {
        // Interest is stored as a whole percentage, so 10 gives 0.1.
        return (float)m_exploreData.interest / 100.0f;
    }

    public override void GainFixedInCome()
    {
        base.GainFixedInCome();
        // Unlike endless mode, explore pays its turn coin here rather than in AwardFightPrizes.
        AddCoin(GetNextTurnCoin());
    }

    public override void AwardFightPrizes(bool lastWin)
    {
        base.AwardFightPrizes(lastWin);
        if (lastWin)
        {
            // Node rewards are granted only on a win and only if the current node defines any.
            List<BattleItem> rewards = Container.GetAspect<ExploreSystem>().CurNode.Rewards;
            if (rewards != null)
            {
                ItemSystem itemSystem = Container.GetAspect<ItemSystem>();
                for (int i = 0; i < rewards.Count; i++)
                {
                    itemSystem.AddItem(rewards[i]);
                    Debug.Log(rewards[i]);
                }
            }
        }
    }

    public void SetBaseParameter(BaseParameters type,int value)
    {
        switch (type)
        {
            case BaseParameters.HP:
                if (value < 0)
                {
                    // A loss can never kill: Hp 5 with value -8 becomes -4, leaving 1 HP.
                    if (BattleData.Hp + value <= 0)
                    {
                        value = -1 * (BattleData.Hp - 1);
                    }
                    RemoveHP(-value);
                } 
                else
                    AddHP(value);
                break;
            case BaseParameters.Coin:
                if (value < 0)
                    RemoveCoin(-value);
                else
                    AddCoin(value);
                break;
            case BaseParameters.Exp:
                // Negative experience is ignored.
                if(value > 0)
                    AddExp(value);
                break;
            case BaseParameters.Income:
                m_exploreData.income += value;
                // Income and interest modifiers are floored at 0, then listeners refresh the
                // income display.
                m_exploreData.income = Mathf.Max(0, m_exploreData.income);
                MsgManager.Instance.SendMessage("RefreshPlayerIncome");
                break;
            case BaseParameters.Interest:
                m_exploreData.interest += value;
                m_exploreData.interest = Mathf.Max(0, m_exploreData.interest);
                MsgManager.Instance.SendMessage("RefreshPlayerIncome");
                break;
        }
    }

    public override int GetCurProgress()
    {
        // Adds one to the current depth, so depth 0 shows as 1.
        return Container.GetAspect<ExploreSystem>().GetCurDeep() + 1;
    }

    public override int GetMaxProgress()
    {
        return Container.GetAspect<ExploreSystem>().GetMaxDeep(); 
    }

    public void SaveGame()
    {
        // Copies node progress into the save data before writing it.
        m_exploreData.curNode = Container.GetAspect<ExploreSystem>().CurNodeIndex;
        m_exploreData.exploredNodes = Container.GetAspect<ExploreSystem>().ExploredNodes;
        GameDataManager.Instance.Save<ExploreData>(m_exploreData);
    }

    public override void OnStart()
    {

    }

    public override void OnDestroy()
    {
        // Closes the explore-specific UIs opened by this mode.
        UIManager.CloseUI<ExploreMapUI>();
        UIManager.CloseUI<DialogUI>();
        UIManager.CloseUI<TraderUI>();
    }
}
