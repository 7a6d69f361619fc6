/*
 * Converts a map node into a saveable form and back. The MapNode constructor copies path, depth,
 * event type and the unknown flag, then packs data for that type into two strings: fights store
 * enemies and rewards, dialogs store their event ID, and traders store their event ID, items and
 * price fix. GetMapNode reverses this. It builds a MapNode from path and depth and splits the
 * strings on the same separators, so both directions must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using UnityEngine;

/// <summary>
/// 保存MapNode单位数据
/// </summary>
public class ExploreMapNode
{
    /// <summary>
    /// 下标
    /// </summary>
    public int index;

    /// <summary>
    /// 路径
    /// </summary>
    public float path;

    /// <summary>
    /// 深度
    /// </summary>
    public int deep;

    /// <summary>
    /// 事件类型
    /// </summary>
    public ExploreEventTypes type;

    /// <summary>
    /// 是否为未知结点
    /// </summary>
    public bool unknown;

    /// <summary>
    /// 额外数据，用来保存一些与类型有关的特殊数据，一般是战斗相关数据
    /// </summary>
    public string extraStrData;

    /// <summary>
    /// 额外数据2，用来保存一些与类型有关的特殊数据，用于保存战利品这种数据
    /// </summary>
    public string extraStrData2;

    /// <summary>
    /// 为GameDataManager特地准备的构造函数
    /// </summary>
    public ExploreMapNode()
    {
    }

    /// <summary>
    /// 存储接口
    /// </summary>
    /// <param name="node">地图结点</param>
    public ExploreMapNode(MapNode node)
    {
        index = node.Index;
        path = node.Path;
        deep = node.Deep;
        type = node.EventType;
        unknown = node.Unknown;

        // Event types other than these three leave both extra strings null, and GetMapNode then
        // restores nothing beyond type and flag.
        switch (node.EventType)
        {
            case ExploreEventTypes.Fight:
                SetFightExtraData(node);
                break;
            case ExploreEventTypes.Dialog:
                SetDialogExtraData(node);
                break;
            case ExploreEventTypes.Trader:
                SetTraderExtraData(node);
                break;
        }
    }

    private void SetFightExtraData(MapNode node)
    {
        if (node.EnemyCreateData != null)
        {
            // 名+星级+属性加成
            StringBuilder sb = new StringBuilder();
            // Each enemy becomes "name,star,fix,position", and '|' appears only between enemies.
            // For example, enemies A (star 2, fix 1.5, position 0) and B (1, 1, 3) give
            // "A,2,1.5,0|B,1,1,3". A name containing ',' or '|' would shift the fields when read
            // back.
            for (int i = 0; i < node.EnemyCreateData.Count; i++)
            {
                var data = node.EnemyCreateData[i];
                sb.Append(data.Name);
                sb.Append(",");
                sb.Append(data.Star);
                sb.Append(",");
                // InvariantCulture keeps '.' as the decimal mark, so a locale that uses ',' cannot
                // add a field. GetMapNode parses with the same culture.
                sb.Append(data.PropertyFix.ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(data.Position);

                if (i < node.EnemyCreateData.Count - 1)
                {
                    sb.Append("|");
                }
            }

            extraStrData = sb.ToString();
        }
        else
        {
            // extraStrData stays null here, so GetMapNode skips the whole fight branch for this
            // node, and the rewards along with it.
            Debug.Log("深度为" + node.Deep + "的战斗节点没有填装战斗事件!!!");
        }

        // Rewards are written whether or not enemy data existed. Each reward becomes
        // "type,id,count", with the enum stored as its integer value.
        if (node.Rewards != null)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < node.Rewards.Count; i++)
            {
                var data = node.Rewards[i];
                sb.Append((int)data.itemType);
                sb.Append(",");
                sb.Append(data.itemID);
                sb.Append(",");
                sb.Append(data.count);

                if (i < node.Rewards.Count - 1)
                {
                    sb.Append("|");
                }
            }

            extraStrData2 = sb.ToString();
        }
    }

    private void SetDialogExtraData(MapNode node)
    {
        extraStrData = node.EventInfoID;
    }
    private void SetTraderExtraData(MapNode node)
    {
        // Builds the event ID followed by each item, all joined by '|'. For example, ID T1 with
        // items a and b gives "T1|a|b".
        StringBuilder sb = new StringBuilder();
        sb.Append(node.EventInfoID);
        for (int i = 0; i < node.TraderItems.Length; i++)
        {
            sb.Append("|");
            sb.Append(node.TraderItems[i]);
        }
        extraStrData = sb.ToString();
        // Written with the current culture's number format, which matches the culture-less
        // float.Parse on the read side.
        extraStrData2 = node.priceFix.ToString();
    }
    /// <summary>
    /// 转化为地图单位数据
    /// </summary>
    /// <returns></returns>
    public MapNode GetMapNode()
    {
        MapNode node = new MapNode(path, deep)
        {
            EventType = this.type,
            Unknown = this.unknown
        };

        // A null extraStrData skips all parsing. A fight node saved without enemy data therefore
        // comes back without rewards, even when extraStrData2 was written.
        if (extraStrData != null)
        {
            switch (type)
            {
                case ExploreEventTypes.Fight:
                    node.EnemyCreateData = new List<EnemyCreateData>();
                    // Reverses SetFightExtraData. Every non-empty '|' part needs four ',' fields, or
                    // subs[3] throws.
                    string[] substrs = extraStrData.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < substrs.Length; j++)
                    {
                        var subs = substrs[j].Split(',');
                        var data = new EnemyCreateData
                        {
                            Name = subs[0],
                            Star = int.Parse(subs[1]),
                            PropertyFix = float.Parse(subs[2], CultureInfo.InvariantCulture),
                            Position = int.Parse(subs[3])
                        };
                        node.EnemyCreateData.Add(data);
                    }

                    if (extraStrData2 != null)
                    {
                        node.Rewards = new List<BattleItem>();
                        // RemoveEmptyEntries lets a node saved with zero rewards (an empty string)
                        // load as an empty list instead of failing on strs[1].
                        var subs = extraStrData2.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < subs.Length; j++)
                        {
                            var strs = subs[j].Split(',');
                            var data = new BattleItem()
                            {
                                itemType = (BattleItemType)int.Parse(strs[0]),
                                itemID = strs[1],
                                count = int.Parse(strs[2]),
                            };
                            node.Rewards.Add(data);
                        }
                    }
                    break;
                case ExploreEventTypes.Dialog:
                    node.EventInfoID = extraStrData;
                    break;
                case ExploreEventTypes.Trader:
                    string[] traderData = extraStrData.Split('|');
                    node.EventInfoID = traderData[0];
                    // Exactly five slots are made, and part i goes to slot i - 1. Fewer items
                    // leave trailing nulls, and six or more throw IndexOutOfRangeException.
                    // Because the split keeps empty entries, empty item strings stay in their
                    // slots.
                    node.TraderItems = new string[5];
                    for (int i = 1; i < traderData.Length; i++)
                    {
                        node.TraderItems[i - 1] = traderData[i];
                    }
                    if (extraStrData2 != null)
                    {
                        node.priceFix = float.Parse(extraStrData2);
                    }
                    else
                    {
                        // Nodes saved without a price fix default to a factor of 1.
                        node.priceFix = 1;
                    }
                    break;
            }
        }
        return node;
    }
}
