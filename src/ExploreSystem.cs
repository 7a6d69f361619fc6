/*
 * Tracks the player's walk across the explore map. Setup builds a new map or loads the saved one.
 * ExploreNode then moves to a node reachable from the current one, records it, and starts that
 * node's fight, dialog or trade, or reopens the map UI. A CurNodeIndex of -1 means no node has
 * been entered yet, so only depth-0 nodes are open.
 */
using System.Collections.Generic;
using echo.common.container;
using echo.common.structures;

public class ExploreSystem : Aspect
{
    private MapCreator m_mapCreator = new MapCreator();

    public MapCreator MapCreator => m_mapCreator;

    public int CurNodeIndex = -1;
    
    public List<int> ExploredNodes = new List<int>();
    public MapNode CurNode => m_mapCreator.MapGraph.GetNode(CurNodeIndex);

    public bool IsEndNode
    {
        get
        {
            // A null or empty outgoing edge list means no further node can be explored from here.
            var edges = m_mapCreator.MapGraph.GetEdgesByNode(CurNodeIndex) as List<MapEdge>;
            return edges == null || edges.Count == 0;
        }
    }


    /// <summary>
    /// The map is regenerated only when no save exists or its map UID or chapter differs. Either
    /// way, progress resets to no node entered and an empty history.
    /// </summary>
    public void Setup(string chapterID, long mapUID)
    {
        var saveMapData = Singleton<GameDataManager>.Instance.Load<ExploreMapData>();
        //判断id是不是相同的，进了不同的章节ID也不同，可以这样判断,如果相同，则赋值
        if (null == saveMapData || mapUID != saveMapData.mapUID || chapterID != saveMapData.chapterID)
        {
            //创建地图数据
            m_mapCreator.CreateMap(chapterID, mapUID);
        }
        else
        {
            //地图已经生成过，只需要加载就可以了,
            m_mapCreator.LoadMap(saveMapData);
        }

        CurNodeIndex = -1;
        ExploredNodes.Clear();
    }

    /// <summary>
    /// 探索地图节点
    /// </summary>
    public bool ExploreNode(int index)
    {
        var node = m_mapCreator.MapGraph.GetNode(index);
        if (IsNodeAvailable(node))
        {
            CurNodeIndex = index;
            ExploredNodes.Add(index);

            switch (node.EventType)
            {
                // 战斗
                case ExploreEventTypes.Fight:
                    Container.GetAspect<BaseBattleLogic>().StartRound();
                    break;
                // 对话
                case ExploreEventTypes.Dialog:
                    Container.GetAspect<DialogSystem>().StartDialog(node.EventInfoID);
                    break;
                // 商店
                case ExploreEventTypes.Trader:
                    Container.GetAspect<TraderSystem>().StartTrade(node.EventInfoID, node.TraderItems, node.priceFix);
                    break;
                default:
                    UIManager.GetUI<ExploreMapUI>().ShowExploreMap();
                    break;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断节点线路是否相连
    /// </summary>
    private bool IsNodeAvailable(MapNode node)
    {
        // Before the first step, only depth-0 start nodes count as reachable. After that, a node
        // must be the target of an edge from the current node.
        if (CurNodeIndex < 0)
        {
            return node.Deep == 0;
        }
        else
        {
            return m_mapCreator.MapGraph.IsEdgePresent(CurNodeIndex, node.Index);
        }
    }

    public int GetCurDeep()
    {
        // Returns -1 whenever GetNode yields no node for the current index.
        var node = m_mapCreator.MapGraph.GetNode(CurNodeIndex);
        
        if (node != null)
        {
            return node.Deep;
        }

        return -1;
    }

    public int GetMaxDeep()
    {
        // Depths run from 0 to maxDeep, with the end node at maxDeep, so this is the number of
        // layers; e.g. maxDeep 20 gives 21.
        return m_mapCreator.maxDeep + 1;
    }
}
