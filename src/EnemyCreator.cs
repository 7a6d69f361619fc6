/*
 * Builds the enemy team for a wave deterministically from the battle's enemy seed. Setup buckets
 * enemy configs by rare and fills the pool of free enemy grid positions, and it must run before
 * the first request. CreateEnemyTeamByWave replays one step per wave, from the last wave reached
 * up to the requested one, and each step adds, removes or upgrades one enemy. The team list and
 * the position pool carry over between calls, and the same list is returned each time. Each step
 * reseeds Unity's Random from a chained seed and restores the caller's Random state afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleEnemyCreator
{
    private List<EnemyCreateData> m_preEnemyTeamData;

    private int m_curWave;

    private int m_startSeed;

    /// <summary>
    /// There are five buckets indexed by Rare minus 1, so config Rare values must lie in 1..5 or
    /// Setup throws.
    /// </summary>
    private List<FightEnemyInfoCfg>[] m_configRareList = new List<FightEnemyInfoCfg>[5];
    private List<int> m_availablePositions = new List<int>();

    public void Setup()
    {
        m_startSeed = BattleMono.GetSystem<BaseBattleLogic>().BattleData.EnemyRandomSeed;

        m_curWave = 0;
        m_preEnemyTeamData = new List<EnemyCreateData>();

        // init classfy cfg
        foreach (var info in ConfigManager.GetConfigList<FightEnemyInfoCfg>())
        {
            int rare = info.Rare - 1;
            if (m_configRareList[rare] == null)
            {
                m_configRareList[rare] = new List<FightEnemyInfoCfg>();
            }

            m_configRareList[rare].Add(info);
        }

        // Every enemy grid index starts free; GetAvailablePosition takes indices out and removed
        // enemies give theirs back.
        m_availablePositions.Clear();
        for (int i = 0; i < GridSystem.NumEnemyGrid; i++)
        {
            m_availablePositions.Add(i);
        }
    }

    private List<EnemyCreateData> m_upgradeList = new List<EnemyCreateData>();

    public List<EnemyCreateData> CreateEnemyTeamByWave(int wave)
    {
        // Saving the global Random state keeps the reseeding inside the loop invisible to other
        // code.
        Random.State state = Random.state;

        while (m_curWave < wave)
        {
            Random.InitState(m_startSeed);

            // Size grows with the square root of the step: step 9 gives 3 times 1.7..2, so 5 or 6,
            // with a cap of 20. Step 0 gives 0, which the next line raises to 1.
            int targetCount = Mathf.Min((int)(Mathf.Sqrt(m_curWave) * Random.Range(1.7f, 2f)), 20);

            if (targetCount == 0) targetCount = 1;


            // Each step makes one change: grow by one, shrink by one, or try an upgrade when the
            // size already matches.
            if (m_preEnemyTeamData.Count < targetCount)
            {
                EnemyCreateData d = new EnemyCreateData();
                var config = GetRandomConfigInList(m_configRareList[GetPreferRare(targetCount)]);
                d.Name = config.Class;
                d.Star = 1;
                d.Rare = config.Rare - 1;
                d.Position = GetAvailablePosition();
                // Rare index 0 gets 0 and upgrades at its first check, since the countdown is
                // decremented before the test; rare index 3 gets 2.
                d.AddStarStep = (d.Rare + 1) / 2;
                m_preEnemyTeamData.Add(d);
            }
            else if (m_preEnemyTeamData.Count > targetCount)
            {
                int rIndex = Random.Range(0, m_preEnemyTeamData.Count);
                var removed = m_preEnemyTeamData[rIndex];
                // A swap-remove fills the hole with the last element, so list order is not kept,
                // and the freed position goes back to the pool.
                m_preEnemyTeamData[rIndex] = m_preEnemyTeamData[m_preEnemyTeamData.Count - 1];
                m_preEnemyTeamData.RemoveAt(m_preEnemyTeamData.Count - 1);
                m_availablePositions.Add(removed.Position);
            }
            else
            {
                m_upgradeList.Clear();
                // Because of the break, only the first enemy under 3 stars is touched per step.
                for (int i = 0; i < m_preEnemyTeamData.Count; i++)
                {
                    var enemy = m_preEnemyTeamData[i];
                    if (enemy.Star < 3)
                    {
                        // A star is added when the countdown reaches 0 or below, then the
                        // countdown resets to 2, so each later star takes two steps.
                        if (--enemy.AddStarStep <= 0)
                        {
                            enemy.Star++;
                            enemy.AddStarStep = 2;
                        }

                        m_upgradeList.Add(enemy);
                        break;
                    }
                }
            }

            // update pro
            for (int i = 0; i < m_preEnemyTeamData.Count; i++)
            {
                // This uses the requested wave rather than the step: wave 20 gives 1.05, and the
                // 1.2 cap is reached at wave 35.
                float propertyFix = (85 + wave) / 100.0f;
                propertyFix = Mathf.Min(propertyFix, 1.2f);
                m_preEnemyTeamData[i].PropertyFix = propertyFix;

                // Each enemy has an even chance per step of switching to another config of the
                // same rare.
                if (Random.value < 0.5f)
                {
                    m_preEnemyTeamData[i].Name = GetRandomConfigInList(m_configRareList[m_preEnemyTeamData[i].Rare]).Class;
                }
            }


            // The next step's seed chains from the current Random state, so every step depends on
            // all earlier ones.
            m_startSeed = Random.state.GetHashCode();

            m_curWave++;
        }

        Random.state = state;
        return m_preEnemyTeamData;
    }

    /// <summary>
    /// Picks a random free grid index and swap-removes it from the pool; an empty pool makes the
    /// indexing throw.
    /// </summary>
    private int GetAvailablePosition()
    {
        int index = Random.Range(0, m_availablePositions.Count);
        int result = m_availablePositions[index];
        m_availablePositions[index] = m_availablePositions[m_availablePositions.Count - 1];
        m_availablePositions.RemoveAt(m_availablePositions.Count - 1);

        return result;
    }

    private FightEnemyInfoCfg GetRandomConfigInList(List<FightEnemyInfoCfg> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    private int GetPreferRare(int level)
    {
        // Sizes 1-2 map to 0, 3-4 to 1, and so on, reaching the cap of 4 at size 9.
        return Mathf.Min((level - 1) / 2, 4);
    }
}

public class EnemyCreateData
{
    public string Name { get; set; }
    public int Star { get; set; }
    public int Position { get; set; }

    public int Rare { get; set; }

    public int AddStarStep { get; set; }

    public float PropertyFix { get; set; }
}
