using System.Collections.Generic;
using echo.common.graph;
using UnityEngine;

public class MapNode : GraphNode
{
    /// <summary>
    /// A float so the end node can sit between two paths.
    /// </summary>
    public float Path { get; set; }

    public int Deep { get; private set; }

    /// <summary>
    /// 事件id
    /// </summary>
    public string EventInfoID { get; set; }

    /// <summary>
    /// 地图事件类型
    /// </summary>
    public ExploreEventTypes EventType { get; set; }

    /// <summary>
    /// 战斗节点的战斗成员
    /// </summary>
    public List<EnemyCreateData> EnemyCreateData { get; set; }

    /// <summary>
    /// 战斗节点的战斗奖励
    /// </summary>
    public List<BattleItem> Rewards { get; set; }

    /// <summary>
    /// 商人节点物品
    /// </summary>
    public string[] TraderItems { get; set; }

    /// <summary>
    /// 商人节点价格
    /// </summary>
    public float priceFix { get; set; }

    /// <summary>
    /// 事件是否随机为问号
    /// </summary>
    public bool Unknown { get; set; }

    /// <summary>
    /// Index -1 means not yet placed in a graph; the graph assigns the real index when the node is
    /// added.
    /// </summary>
    public MapNode(float path, int deep):base(GraphNode.INVALID_NODE_INDEX)
    {
        Path = path;
        Deep = deep;
    }
}
