/*
 * Generates, saves and reloads the branching explore map for a chapter. CreateMap reads the
 * chapter config and seeds Unity's random generator from the clock. It builds numPath parallel
 * paths of maxDeep nodes, all feeding one end node at depth maxDeep, fills events and hides some
 * nodes. MakeCross then merges neighbouring paths at random depths, and SaveMap stores nodes,
 * edges and offsets through GameDataManager. LoadMap rebuilds the graph from such a save instead.
 * m_mapPathes keeps, for each path, the node currently standing at each depth.
 */
using System;
using System.Collections.Generic;
using echo.common.graph;
using echo.common.structures;
using UnityEngine;

/// <summary>
/// 地图生成器
/// </summary>
public class MapCreator
{
    /// <summary>
    /// These are defaults only: CreateMap overwrites them from the chapter config, and LoadMap
    /// overwrites maxDeep.
    /// </summary>
    public int maxDeep = 20;
    public int numPath = 5;

    /// <summary>
    /// Bounds on how many merges MakeCross performs; both ends are inclusive.
    /// </summary>
    public int crossMin = 6;
    public int crossMax = 8;

    /// <summary>
    /// Extra layers a merge spans after its start, inclusive; 0 merges a single layer.
    /// </summary>
    public int crossLengthMin = 0;
    public int crossLengthMax = 3;

    /// <summary>
    /// 战斗和事件在这个深度之前不合并，防止在刚出来的时候就遇到事件或战斗
    /// 事件和战斗在此处至少有1个以上
    /// </summary>
    public int dontMergeDeep = 2;

    /// <summary>
    /// 战斗和战斗合并的波次
    /// </summary>
    private int m_mergeDeep;
    /// <summary>
    /// m_mergeDeep is the lower bound of the current merge window and m_mergeStep its width. Each
    /// MakeCross call resets both.
    /// </summary>
    private int m_mergeStep;

    /// <summary>
    /// 场景偏移
    /// </summary>
    public Vector3 posOffset = new Vector3(0.5f, 0.2f, 0.4f);

    /// <summary>
    /// 地图
    /// </summary>
    private MapGraph m_mapGraph;

    public MapGraph MapGraph
    {
        get { return m_mapGraph; }
    }

    /// <summary>
    /// 战斗分支
    /// </summary>
    private List<List<MapNode>> m_mapPathes;

    /// <summary>
    /// 地图终点
    /// </summary>
    private MapNode m_endNode;

    /// <summary>
    /// 创建地图的随机因子
    /// </summary>
    public int seed;

    /// <summary>
    /// Built once per MapCreator. Its dialog and trader cursors keep cycling across maps, while
    /// enemy cursors restart at each FillFightEvent.
    /// </summary>
    private MapEventCreator eventCreator = new MapEventCreator();

    /// <summary>
    /// NumPath reports the value used to build the map. PathCount reads the chapter config
    /// directly, so it needs a map to have been created or loaded first.
    /// </summary>
    public int NumPath => numPath;
    public int PathCount => m_chapterCfg.NumPath;

    private ChapterCfg m_chapterCfg;

    public void LoadMap(ExploreMapData saveData)
    {
        // Nodes keep their saved indices so saved edge endpoints still match. Each edge is
        // restored with cost 1, and its saved index overwrites the one assigned on construction.
        m_chapterCfg = ConfigManager.GetConfigByID<ChapterCfg>(saveData.chapterID);

        m_mapGraph = new MapGraph();
        foreach (var node in saveData.nodes)
        {
            var createNode = node.GetMapNode();
            m_mapGraph.AddNodeWithIndex(node.index, createNode);
        }

        foreach (var edge in saveData.edges)
        {
            var createEdge = new MapEdge(edge.from, edge.to, 1);
            createEdge.Index = edge.index;
            m_mapGraph.AddEdge(createEdge);
        }

        maxDeep = saveData.maxDeep;
        // The z offset is not saved, so it is reset to 0, matching CreateMap.
        posOffset = new Vector3(saveData.x_offset, saveData.y_offset, 0.0f);
    }

    public void CreateMap(string chapterID, long mapUID)
    {
        m_chapterCfg = ConfigManager.GetConfigByID<ChapterCfg>(chapterID);
        SetCreateParameters();

        // The clock ticks are truncated to int and seed UnityEngine.Random for the rest of
        // generation.
        seed = (int) DateTime.Now.Ticks;
        Debug.Log("seed = " + seed);
        UnityEngine.Random.InitState(seed);
        posOffset = new Vector3(UnityEngine.Random.value * 100, UnityEngine.Random.value * 10, 0);

        // Events are filled on every path node before MakeCross merges nodes, so a merged slot
        // keeps the events of the node that survives.
        m_mapGraph = new MapGraph();
        // 生成每条分支
        CreatePathes();
        // 添加交叉
        MakeCross();
        // 保存创建的地图
        SaveMap(chapterID, mapUID);
    }

    /// <summary>
    /// 创建每条路
    /// </summary>
    private void CreatePathes()
    {
        m_mapPathes = new List<List<MapNode>>();

        // Each path i is a chain of nodes at depths 0 to maxDeep-1, with an edge from each depth
        // to the next.
        for (int i = 0; i < numPath; i++)
        {
            List<MapNode> path = new List<MapNode>();
            // 加入第一个点
            MapNode startNode = new MapNode(i, 0);
            path.Add(startNode);
            // 连接到地图
            m_mapGraph.AddNode(startNode);
            // 生成同一条路下的所有点(i路代表每个点的y轴坐标,j层代表每个点的x轴坐标)
            for (int j = 1; j < maxDeep; j++)
            {
                // 创建节点
                MapNode node = new MapNode(i, j);
                path.Add(node);
                // 连接到地图
                m_mapGraph.AddNode(node);
                // path[j - 1] is the node added at the previous depth, since list position equals
                // depth.
                m_mapGraph.AddEdge(new MapEdge(path[j - 1].Index, node.Index));
            }

            m_mapPathes.Add(path);

            // 填写事件
            FillPathEvents(path);
        }

        // The end node sits midway across the paths; e.g. 5 paths put it at path 2.0 and 4 paths
        // at 1.5.
        m_endNode = new MapNode((numPath - 1) * 1.0f / 2, maxDeep);
        m_mapGraph.AddNode(m_endNode);

        for (int i = 0; i < m_mapPathes.Count; i++)
        {
            // The last node of every path feeds the end node, so all routes converge there.
            m_mapGraph.AddEdge(new MapEdge(m_mapPathes[i][m_mapPathes[i].Count - 1].Index, m_endNode.Index));
        }

        // 填写最终事件
        FillFinalEvent();

        // 随机隐藏事件
        SetUnknownNodes();
    }

    /// <summary>
    /// 交叉路线
    /// </summary>
    private void MakeCross()
    {
        m_mergeDeep = dontMergeDeep; //设置初始深度
        // E.g. maxDeep 20 and crossMin 6 give a step of 3. Windows then start at dontMergeDeep
        // (say 2), then 5, 8, 11, 14, 17, and wrap back to 2 once they reach 20.
        m_mergeStep = maxDeep / crossMin; //设置步长
        int crossCount = UnityEngine.Random.Range(crossMin, crossMax + 1); //设置数量

        // 设置顺序
        var pArr = new int[numPath];
        for (int i = 0; i < numPath; i++)
        {
            pArr[i] = i;
        }

        for (int i = 0; i < crossCount; i++)
        {
            // Paths are taken in a shuffled order that is reshuffled after all numPath have been
            // used once, so merges spread over every path before one is picked again.
            int pIndex = i % numPath; //随机岔路

            // 每次用完重排一次
            if (pIndex == 0)
                MathUtils.RandomSortArray(pArr);

            int mergePath = pArr[pIndex];
            // The integer Range excludes its upper bound, so crossDeep lies from m_mergeDeep up to
            // min(m_mergeDeep + m_mergeStep, maxDeep) - 1.
            int crossDeep = UnityEngine.Random.Range(m_mergeDeep, Mathf.Min(m_mergeDeep + m_mergeStep, maxDeep)); // 确定交叉随机深度

            // 计算新深度
            m_mergeDeep += m_mergeStep;
            if (m_mergeDeep >= maxDeep)
                m_mergeDeep = dontMergeDeep;

            int l = UnityEngine.Random.Range(crossLengthMin, crossLengthMax + 1); //合并长度
            // Keeps the last merged layer at or below maxDeep - 1, the final path layer. E.g.
            // crossDeep 18 and l 3 with maxDeep 20 become l 1, merging depths 18 and 19.
            if (crossDeep + l > maxDeep - 1)
            {
                l = maxDeep - 1 - crossDeep;
            }

            int neighborPath = GetNeighborPath(mergePath);
            CrossNodes(mergePath, neighborPath, crossDeep, l);
        }
    }

    /// <summary>
    /// 获取相邻线(p是随机的,加上随机数的正负决定是上一条线还是下一条线)
    /// </summary>
    /// <returns></returns>
    private int GetNeighborPath(int index)
    {
        // Mathf.Sign yields +1 or -1. A neighbour outside 0 to numPath-1 is replaced by the one on
        // the other side; e.g. path 0 stepping to -1 takes path 1.
        var np = (int) Mathf.Sign(UnityEngine.Random.Range(-1f, 1f)); //随机相邻方向
        if (np == 0)
            np = 1;
        int n = index + np;
        if (n < 0)
            n = index + 1;
        if (n >= numPath)
            n = index - 1;

        return n;
    }

    /// <summary>
    /// 连接两条路径
    /// </summary>
    /// <param name="p1">第p1条路</param>
    /// <param name="p2">第p2条路</param>
    /// <param name="deepStart">从第几层开始</param>
    /// <param name="length">连接长度</param>
    private void CrossNodes(int p1, int p2, int deepStart, int length)
    {
        // For each depth from deepStart to deepStart+length, node2 is folded into node1. node1
        // receives copies of node2's incoming and outgoing edges, node2 is removed from the graph,
        // and every path slot that held node2 is pointed at node1. Depths where both paths already
        // share one node are skipped.
        for (int i = 0; i <= length; i++)
        {
            int deep = deepStart + i;
            MapNode node1 = m_mapPathes[p1][deep];
            MapNode node2 = m_mapPathes[p2][deep];
            if (node1 == node2)
                continue;
            var MapEdges = m_mapGraph.GetEdgesByNode(node2.Index);

            // New edges are collected first and added afterwards, so the graph's edge collections
            // are not changed while being enumerated.
            List<MapEdge> edgesToAddList = new List<MapEdge>();
            foreach (var edge in MapEdges)
            {
                edgesToAddList.Add(new MapEdge(node1.Index, edge.To));
            }

            foreach (var edge in m_mapGraph.GetToEdgesByNode(node2.Index))
            {
                edgesToAddList.Add(new MapEdge(edge.From, node1.Index));
            }

            foreach (var edge in edgesToAddList)
            {
                m_mapGraph.AddEdge(edge);
            }

            m_mapGraph.RemoveNode(node2.Index);

            // Later merges look nodes up through m_mapPathes, so replacing node2 in every path
            // keeps them from reaching a removed node.
            for (int k = 0; k < NumPath; k++)
            {
                if (m_mapPathes[k][deep] == node2)
                    m_mapPathes[k][deep] = node1;
            }
        }
    }

    private void SetCreateParameters()
    {
        maxDeep = m_chapterCfg.MaxDeep;
        numPath = m_chapterCfg.NumPath;
        crossMin = m_chapterCfg.MinMerge;
        crossMax = m_chapterCfg.MaxMerge;
        crossLengthMin = m_chapterCfg.MinMergeLength;
        crossLengthMax = m_chapterCfg.MaxMergeLength;
        dontMergeDeep = m_chapterCfg.DontMergeDeep;
    }

    /// <summary>
    /// 填写事件
    /// </summary>
    private void FillPathEvents(List<MapNode> path)
    {
        // Each pool gets ceil(weight / sum × path length) consecutive slots until the path is
        // full. E.g. weights 3 and 1 on a 20-node path give 15 fight slots and then 5 of the
        // other. Because rounding is upward, later pools may get fewer slots than their weight
        // suggests.
        ExploreMapEventPool battlePool = null;
        
        float weightSum = 0;
        for (int i = 0; i < m_chapterCfg.Pool.Length; i++)
        {
            weightSum += m_chapterCfg.Pool[i].weight;
            // If several pools are of type Fight, this loop keeps the last one, while
            // FillFinalEvent takes the first.
            if (m_chapterCfg.Pool[i].type == ExploreEventTypes.Fight)
                battlePool = m_chapterCfg.Pool[i];
        }
        
        int[] typeIndexes = new int[path.Count];
        ExploreMapEventPool[] eventPools = new ExploreMapEventPool[path.Count];
        int index = 0;
        for (int i = 0; i < m_chapterCfg.Pool.Length; i++)
        {
            int numPool = Mathf.CeilToInt(m_chapterCfg.Pool[i].weight /weightSum * path.Count);
            for (int j = 0; j < numPool && index < path.Count; j++, index++)
            {
                typeIndexes[index] = index;
                eventPools[index] = m_chapterCfg.Pool[i];
            }
        }

        // After the shuffle, slot i's pool lands on node path[typeIndexes[i]]. Since path position
        // equals depth, nodes at depth dontMergeDeep or less always get the fight pool instead.
        MathUtils.RandomSortArray(typeIndexes);
        for (int i = 0; i < typeIndexes.Length; i++)
        {
            if (typeIndexes[i] > dontMergeDeep)
            {
                FillNodeEvent(path[typeIndexes[i]], eventPools[i]);
            }
            else
            {
                FillNodeEvent(path[typeIndexes[i]], battlePool);
            }
        }
    }

    /// <summary>
    /// 填充节点信息
    /// </summary>
    private void FillNodeEvent(MapNode node, ExploreMapEventPool eventPool)
    {
        // Types other than Fight, Trader and Dialog only get EventType set.
        node.EventType = eventPool.type;

        switch (eventPool.type)
        {
            case ExploreEventTypes.Fight:
                FillFightEvent(node, eventPool);
                break;
            // 商店事件
            case ExploreEventTypes.Trader:
                FillTraderEvent(node, eventPool);
                break;
            // 随机对话事件
            case ExploreEventTypes.Dialog:
                FillDialogEvent(node, eventPool);
                break;
        }
    }
    /// <summary>
    /// 填写最后一个事件
    /// </summary>
    private void FillFinalEvent()
    {
        ExploreMapEventPool battlePool = null;

        for (int i = 0; i < m_chapterCfg.Pool.Length; i++)
        {
            if (m_chapterCfg.Pool[i].type == ExploreEventTypes.Fight)
            {
                battlePool = m_chapterCfg.Pool[i];
                break;
            }
        }

        FillNodeEvent(m_endNode, battlePool);
    }

    /// <summary>
    /// 填写随机战斗
    /// </summary>
    /// <param name="node"></param>
    /// <param name="eventPool"></param>
    private void FillFightEvent(MapNode node, ExploreMapEventPool eventPool)
    {
        // Reset restarts enemy group cursors and reshuffles spawn positions for this fight.
        eventCreator.Reset();

        //随机取一个战斗组
        var battleGroupCfg = ConfigManager.GetConfigByID<FightGroupCfg>(MathUtils.RandomInArray(eventPool.members));

        //随机得到该组中的 敌人数量
        int charNum = (int) (Mathf.Sqrt(node.Deep) * battleGroupCfg.NumRatio + UnityEngine.Random.Range(-0.1f, 0.1f));
        charNum = Mathf.Clamp(charNum, 1, 30);

        //根据敌人星级的比值和深度得到地图战斗的总星级，取出评价条的值
        float stars = node.Deep * battleGroupCfg.StarRotio;
        Mathf.Clamp((int) (stars / charNum), 0, 5);

        //给节点赋值 战斗奖励
        node.Rewards = new List<BattleItem>();

        // The coin reward is drawn between Gold[0] and Gold[1].
        var itemCfg1 = new BattleItem()
        {
            itemType = BattleItemType.Coin,
            count = UnityEngine.Random.Range(battleGroupCfg.Gold[0], battleGroupCfg.Gold[1])
        };
        node.Rewards.Add(itemCfg1);

        //创建怪物数组
        node.EnemyCreateData = new List<EnemyCreateData>();

        List<EnemyCreateData> useList = new List<EnemyCreateData>();
        //创建了怪
        for (int i = 0; i < charNum; i++)
        {
            // PropertyFix moves linearly from the chapter's start value to its end value with
            // depth; e.g. depth 10 of maxDeep 20 gets the midpoint.
            var eData = eventCreator.GetRoleNameByGroup(
                node.Deep, battleGroupCfg.ID
            );

            //调整随机怪物的属性 从宽到严
            eData.PropertyFix = Mathf.Lerp(m_chapterCfg.StartPropertyFix, m_chapterCfg.EndPropertyFix,
                node.Deep / (float) maxDeep);

            //一星
            eData.Star = 1;
            //加到可用列表
            useList.Add(eData);
        }

        //整个星数的比值
        stars -= charNum;
        //数量够，跳出

        while (stars > 0 && useList.Count > 0)
        {
            //从列表中取出，
            var eData = useList[UnityEngine.Random.Range(0, useList.Count)];


            // The budget is depth × StarRotio minus one per enemy. A second star costs 2 and a
            // third costs 4 more, and a 3-star enemy leaves the pool. E.g. budget 10 with 4
            // enemies leaves 6: one enemy reaching 2 stars leaves 4, and reaching 3 stars leaves
            // 0. The last promotion may overshoot the budget.
            eData.Star += 1;

            if (eData.Star == 2)
            {
                stars -= 2;
            }
            else if (eData.Star == 3)
            {
                stars -= 4;
                node.EnemyCreateData.Add(eData);
                //添加后进不来了
                useList.Remove(eData);
            }
        }

        //这里是没有3星够用了，都是剩余的2星和1星
        for (int i = 0; i < useList.Count; i++)
        {
            // Remaining 1- and 2-star enemies are appended after the 3-star ones.
            node.EnemyCreateData.Add(useList[i]);
        }
    }

    /// <summary>
    /// 填写随机对话
    /// </summary>
    /// <param name="node"></param>
    /// <param name="eventPool"></param>
    private void FillDialogEvent(MapNode node, ExploreMapEventPool eventPool)
    {
        // Only groups whose MinDeep is at most the node's depth are candidates. The chosen group
        // then yields its next dialog in shuffled rotation.
        List<DialogGroupCfg> availableList = new List<DialogGroupCfg>();

        for (int j = 0; j < eventPool.members.Length; j++)
        {
            var randomDialogGroup = ConfigManager.GetConfigByID<DialogGroupCfg>(eventPool.members[j]);

            if (node.Deep >= randomDialogGroup.MinDeep)
            {
                availableList.Add(randomDialogGroup);
            }
        }

        var groupCfg = MathUtils.RandomInList(availableList);

        node.EventInfoID = eventCreator.GetDialogIDByGroup(groupCfg.ID);
    }

    /// <summary>
    /// 填写随机商店
    /// </summary>
    /// <param name="node"></param>
    /// <param name="eventPool"></param>
    private void FillTraderEvent(MapNode node, ExploreMapEventPool eventPool)
    {
        // Candidates are filtered by MinDeep against node depth, as for dialogs.
        List<TraderGroupCfg> availableTradeList = new List<TraderGroupCfg>();

        for (int j = 0; j < eventPool.members.Length; j++)
        {
            var commerceGenCfg = ConfigManager.GetConfigByID<TraderGroupCfg>(eventPool.members[j]);

            if (node.Deep >= commerceGenCfg.MinDeep)
            {
                availableTradeList.Add(commerceGenCfg);
            }
        }

        var groupCfg = MathUtils.RandomInList(availableTradeList);
        string[] itemList;
        float priceFix;
        // Returns the trader ID and fills the item list and price factor through out parameters.
        node.EventInfoID = eventCreator.GetTraderIDByGroup(groupCfg.ID, out itemList, out priceFix);

        node.TraderItems = itemList;
        node.priceFix = priceFix;
    }

    /// <summary>
    /// 设置隐藏节点
    /// </summary>
    private void SetUnknownNodes()
    {
        // The hide count includes MaxNumHideEvent. Depth-0 and already hidden nodes are rejected,
        // so the loop retries until n distinct nodes are marked.
        int n = UnityEngine.Random.Range(m_chapterCfg.MinNumHideEvent, m_chapterCfg.MaxNumHideEvent + 1);
        while (n > 0)
        {
            int p = UnityEngine.Random.Range(0, m_mapPathes.Count);
            MapNode node = MathUtils.RandomInList(m_mapPathes[p]);
            if (node.Deep > 0 && !node.Unknown)
            {
                node.Unknown = true;
                n--;
            }
        }
    }

    /// <summary>
    /// 保存地图数据
    /// </summary>
    private void SaveMap(string chapterID, long mapUID)
    {
        // Stores the graph and the x/y offsets so LoadMap can rebuild the same layout; the seed is
        // not stored.
        ExploreMapData saveData = new ExploreMapData();
        saveData.mapUID = mapUID;
        saveData.chapterID = chapterID;
        saveData.maxDeep = maxDeep;
        saveData.nodes = new List<ExploreMapNode>();
        saveData.edges = new List<ExploreMapEdge>();
        saveData.x_offset = posOffset.x;
        saveData.y_offset = posOffset.y;
        foreach (var node in m_mapGraph.Nodes)
        {
            saveData.nodes.Add(new ExploreMapNode(node));
        }

        foreach (var edge in m_mapGraph.Edges)
        {
            saveData.edges.Add(new ExploreMapEdge(edge));
        }

        Singleton<GameDataManager>.Instance.Save(saveData);
    }

}
