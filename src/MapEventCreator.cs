/*
 * Hands out enemies, dialogs and traders for map events from config groups. The constructor
 * indexes each FightEnemyInfoCfg, DialogInfoCfg and TraderInfoCfg under every non-empty group name
 * it lists, and prepares enemy grid positions. Each Get method walks its group's list in shuffled
 * order and reshuffles when the end is passed, so picks cycle through a group before its order
 * changes. Reset should precede each fight's enemy picks: it restarts enemy cursors and reshuffles
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图事件生成器
/// </summary>
public class MapEventCreator
{
    #region Group

    // 事件组
    private Dictionary<string, List<FightEnemyInfoCfg>> m_enemyGroupDict = new Dictionary<string, List<FightEnemyInfoCfg>>();

    private Dictionary<string, List<DialogInfoCfg>> m_dialogGroupDict = new Dictionary<string, List<DialogInfoCfg>>();
    private Dictionary<string, List<TraderInfoCfg>> m_traderGroupDict = new Dictionary<string, List<TraderInfoCfg>>();

    #endregion

    /// <summary>
    /// Cursor into each group's list. A missing key means the group has not been used yet.
    /// </summary>
    private Dictionary<string, int> m_enemyGroupIndexDict = new Dictionary<string, int>();
    private Dictionary<string, int> m_dialogGroupIndexDict = new Dictionary<string, int>();
    private Dictionary<string, int> m_traderGroupIndexDict = new Dictionary<string, int>();

    /// <summary>
    /// Shuffled enemy grid slots from 0 to NumEnemyGrid-1; m_positionIndex is the next unused one.
    /// </summary>
    private int[] m_availablePositions;
    private int m_positionIndex;

    public MapEventCreator()
    {
        #region Group

        // 战斗组
        var enemyList = ConfigManager.GetConfigList<FightEnemyInfoCfg>();
        foreach (var item in enemyList)
        {
            if (item.Group != null)
            {
                for (int j = 0; j < item.Group.Length; j++)
                {
                    var group = item.Group[j];
                    if (!string.IsNullOrEmpty(group))
                    {
                        if (!m_enemyGroupDict.ContainsKey(group))
                            m_enemyGroupDict.Add(group, new List<FightEnemyInfoCfg>());

                        m_enemyGroupDict[group].Add(item);
                    }
                }
            }
        }

        // 对话组
        var dialogList = ConfigManager.GetConfigList<DialogInfoCfg>();
        foreach (var item in dialogList)
        {
            if (item.Group != null)
            {
                for (int j = 0; j < item.Group.Length; j++)
                {
                    var group = item.Group[j];
                    if (!string.IsNullOrEmpty(group))
                    {
                        if (!m_dialogGroupDict.ContainsKey(group))
                            m_dialogGroupDict.Add(group, new List<DialogInfoCfg>());

                        m_dialogGroupDict[group].Add(item);
                    }
                }
            }
        }

        // 商店组
        var traderList = ConfigManager.GetConfigList<TraderInfoCfg>();
        foreach (var item in traderList)
        {
            if (item.Group != null)
            {
                for (int j = 0; j < item.Group.Length; j++)
                {
                    var group = item.Group[j];
                    if (!string.IsNullOrEmpty(group))
                    {
                        if (!m_traderGroupDict.ContainsKey(group))
                            m_traderGroupDict.Add(group, new List<TraderInfoCfg>());

                        m_traderGroupDict[group].Add(item);
                    }
                }
            }
        }

        #endregion

        m_availablePositions = new int[GridSystem.NumEnemyGrid];
        for (int i = 0; i < m_availablePositions.Length; i++)
        {
            m_availablePositions[i] = i;
        }
    }

    public void Reset()
    {
        m_enemyGroupIndexDict.Clear();
        m_positionIndex = 0;
        MathUtils.RandomSortArray(m_availablePositions);
    }

    /// <summary>
    /// 根据组ID得到怪物名ID
    /// </summary>
    public EnemyCreateData GetRoleNameByGroup(int deep, string group)
    {
        // On first use, the list is shuffled and the cursor starts at 0. Later calls advance one
        // step, wrapping to 0 with a reshuffle.
        if (!m_enemyGroupIndexDict.ContainsKey(group))
        {
            MathUtils.RandomSortList(m_enemyGroupDict[group]);
            m_enemyGroupIndexDict.Add(group, 0);
        }
        else
        {
            m_enemyGroupIndexDict[group]++;
        }

        if (m_enemyGroupIndexDict[group] >= m_enemyGroupDict[group].Count)
        {
            m_enemyGroupIndexDict[group] = 0;
            MathUtils.RandomSortList(m_enemyGroupDict[group]);
        }

        int offset = 0;
        // Skips enemies whose minDeep exceeds the requested depth. After a full lap with no match,
        // it logs and keeps the current entry.
        while (deep < m_enemyGroupDict[group][m_enemyGroupIndexDict[group]].minDeep)
        {
            offset++;
            m_enemyGroupIndexDict[group]++;

            if (m_enemyGroupIndexDict[group] >= m_enemyGroupDict[group].Count)
            {
                m_enemyGroupIndexDict[group] = 0;
                MathUtils.RandomSortList(m_enemyGroupDict[group]);
            }

            if (offset >= m_enemyGroupDict[group].Count)
            {
                Debug.Log("层数" + deep + "在族" + group + "中没有找到合适的怪物!!");
                break;
            }
        }

        EnemyCreateData roleCreateData = new EnemyCreateData();
        roleCreateData.Name = m_enemyGroupDict[group][m_enemyGroupIndexDict[group]].Class;
        // Each call takes the next shuffled grid slot, giving distinct positions within one fight.
        roleCreateData.Position = m_availablePositions[m_positionIndex];
        m_positionIndex++;

        return roleCreateData;
    }

    /// <summary>
    /// 根据组ID得到随机对话ID
    /// </summary>
    public string GetDialogIDByGroup(string group)
    {
        // Uses the same cursor scheme as the enemy groups, but without a depth check.
        if (!m_dialogGroupIndexDict.ContainsKey(group))
        {
            MathUtils.RandomSortList(m_dialogGroupDict[group]);
            m_dialogGroupIndexDict.Add(group, 0);
        }
        else
        {
            m_dialogGroupIndexDict[group]++;
        }

        if (m_dialogGroupIndexDict[group] >= m_dialogGroupDict[group].Count)
        {
            m_dialogGroupIndexDict[group] = 0;
            MathUtils.RandomSortList(m_dialogGroupDict[group]);
        }

        return m_dialogGroupDict[group][m_dialogGroupIndexDict[group]].ID;
    }

    /// <summary>
    /// 根据组ID得到随机商店ID
    /// </summary>
    public string GetTraderIDByGroup(string group, out string[] itemList, out float priceFix)
    {
        if (!m_traderGroupIndexDict.ContainsKey(group))
        {
            MathUtils.RandomSortList(m_traderGroupDict[group]);
            m_traderGroupIndexDict.Add(group, 0);
        }
        else
        {
            m_traderGroupIndexDict[group]++;
        }

        if (m_traderGroupIndexDict[group] >= m_traderGroupDict[group].Count)
        {
            m_traderGroupIndexDict[group] = 0;
            MathUtils.RandomSortList(m_traderGroupDict[group]);
        }

        var cfg = m_traderGroupDict[group][m_traderGroupIndexDict[group]];

        //选择一定数量道具
        itemList = new string[5];

        var countItem = 0; // 选择道具的顺序
        // The config items are shuffled in place and the first five taken, cycling when fewer
        // exist; e.g. three items A, B, C give A, B, C, A, B.
        MathUtils.RandomSortArray(cfg.Items);
        for (int i = 0; i < itemList.Length; i++)
        {
            //如果道具未选用完，取完重置
            if (countItem >= cfg.Items.Length)
                countItem = 0;

            //加入列表
            itemList[i] = cfg.Items[countItem];
            countItem++;
        }

        //价格比例
        priceFix = UnityEngine.Random.Range(cfg.PriceFix[0], cfg.PriceFix[1]);

        return cfg.ID;
    }
}
