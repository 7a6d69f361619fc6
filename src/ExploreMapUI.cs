/*
 * Builds the explore map from ExploreSystem's MapGraph and shows income, interest, level, HP and
 * coin. OnOpen sets the vertical spacing, then clones one edge item and one node item per graph
 * element, keyed by index. It marks their states through ShowExploreMap and scrolls to the current
 * node. Nodes and edges both take their positions from GetNodePosition, so they stay aligned.
 * ShowExploreMap first resets the items it brightened on its previous call, tracked in the two
 * can-explore lists, before marking explored, reachable and current items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using echo.common.structures;

public class ExploreMapUI : UIBase
{
    public RectTransform mapContent;

    public ExploreMapNodeItem nodeTmpl;

    public ExploreMapEdgeItem edgeTmpl;

    public Transform currentItem;

    public Text incomeTxt;

    public Text interestTxt;
    public Text interestGoleTxt;

    public Slider expSlider;
    public Text levelTxt;
    public Text expTxt;

    public Slider hpSlider;
    public Text hpTxt;

    public Text coinTxt;

    /// <summary>
    /// Layout in map units: horizontal start offset, horizontal spacing per depth, bottom offset
    /// and top margin. m_vSpace is computed in OnOpen.
    /// </summary>
    float m_hOffset = 200f;
    float m_hSpace = 250f;
    float m_vSpace;
    float m_vbottomOffset = 150;
    float m_vTopOffest = 200f;

    Dictionary<int, ExploreMapNodeItem> m_nodeDict = new Dictionary<int, ExploreMapNodeItem>();

    Dictionary<int, ExploreMapEdgeItem> m_edgeDict = new Dictionary<int, ExploreMapEdgeItem>();

    MapGraph m_map;

    List<int> m_canExploreNode = new List<int>();

    List<int> m_canExploreEdge = new List<int>();

    public override void OnOpen()
    {
        Singleton<MsgManager>.Instance.AddObserver("BattleRestart", ObserverBattleRestart);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerExp", ObserverRefreshExp);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerHP", ObserverRefreshHP);
        Singleton<MsgManager>.Instance.AddObserver("RefreshPlayerCoin", ObserverRefreshCoin);

        currentItem.gameObject.SetActive(false);

        // The templates stay hidden; only their clones are shown.
        nodeTmpl.gameObject.SetActive(false);
        edgeTmpl.gameObject.SetActive(false);

        m_map = BattleMono.GetSystem<ExploreSystem>().MapCreator.MapGraph;

        int maxPath = BattleMono.GetSystem<ExploreSystem>().MapCreator.PathCount;
        // Splits the frame height, minus the top margin, evenly across the paths. An 800-tall
        // frame with 4 paths gives 150 per path. This must run before drawing, because
        // GetNodePosition reads m_vSpace.
        m_vSpace = ((Frame as RectTransform).rect.size.y - m_vTopOffest) / (maxPath);

        // Edges are cloned first, so nodes added later as siblings draw on top of them.
        DrawEdges();
        DrawNodes();
        ShowExploreMap();

        int curNodeIndex = BattleMono.GetSystem<ExploreSystem>().CurNodeIndex;
        // Scrolls so the current node sits near m_hOffset*2 from the left edge. An index of 0 or
        // less leaves the scroll untouched.
        if (curNodeIndex > 0)
        {
            mapContent.anchoredPosition = new Vector2(m_hOffset * 2 - GetNodePosition(m_map.GetNode(curNodeIndex)).x, 0);
        }
        // Fills the status bars once on open.
        ObserverBattleRestart(null);
    }

    public override void OnClose()
    {
        Singleton<MsgManager>.Instance.RemoveObserver("BattleRestart", ObserverBattleRestart);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerExp", ObserverRefreshExp);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerHP", ObserverRefreshHP);
        Singleton<MsgManager>.Instance.RemoveObserver("RefreshPlayerCoin", ObserverRefreshCoin);
    }

    void ObserverBattleRestart(object[] msg)
    {
        ObserverRefreshHP(null);
        ObserverRefreshCoin(null);
        ObserverRefreshExp(null);
    }

    /// <summary>
    /// Below level 10 the bar shows progress within the current level. ExpLevels[level-1] is the
    /// floor (0 at level 0) and ExpLevels[level] is the ceiling. Exp 25 with floor 20 and ceiling
    /// 40 shows 5/20 and a 0.25 fill. From level 10 up the bar is full and has no text.
    /// </summary>
    void ObserverRefreshExp(object[] msg)
    {
        levelTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Level.ToString();
        int level = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Level;
        if (level < 10)
        {
            int lowvalue = 0;
            int exp = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Exp;
            if (level > 0)
            {
                lowvalue = BattleMono.GetSystem<BaseBattleLogic>().BattleData.ExpLevels[level - 1];
            }
            var offsetExp = exp - lowvalue;
            var sub = BattleMono.GetSystem<BaseBattleLogic>().BattleData.ExpLevels[level] - lowvalue;
            expSlider.value = (float)offsetExp / sub;
            expTxt.text = offsetExp + "/" + sub;
        }
        else
        {
            expSlider.value = 1;
            expTxt.text = "";
        }
    }

    void ObserverRefreshHP(object[] msg)
    {
        // The fill is Hp divided by 30, so 15 HP gives 0.5.
        hpSlider.value = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Hp / 30f;
        hpTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Hp.ToString();
    }

    void ObserverRefreshCoin(object[] msg)
    {
        coinTxt.text = BattleMono.GetSystem<BaseBattleLogic>().BattleData.Gold.ToString();
    }

    public void OnClickSettingBtn()
    {
        UIManager.OpenUI<SettingUI>();
    }

    /// <summary>
    /// Stores nodes by Index, so a repeated index makes Add throw. Afterwards the content width
    /// grows to fit the deepest node plus m_hOffset on both sides: a max depth of 6 gives 6*250+400
    /// = 1900.
    /// </summary>
    void DrawNodes()
    {
        var mapSize = mapContent.sizeDelta;

        float maxDeep = 0;
        foreach (var node in m_map.Nodes)
        {
            var item = GameObject.Instantiate(nodeTmpl);
            item.gameObject.SetActive(true);
            item.transform.SetParent(mapContent);
            // After reparenting, the clone is placed only by GetNodePosition, with position and
            // scale reset.
            item.transform.localPosition = Vector3.zero;
            (item.transform as RectTransform).anchoredPosition = GetNodePosition(node);

            item.transform.localScale = Vector3.one;

            item.Setup(node);

            if (node.Deep > maxDeep)
            {
                maxDeep = node.Deep;
            }

            m_nodeDict.Add(node.Index, item);
        }

        mapContent.sizeDelta = new Vector2(maxDeep * m_hSpace + m_hOffset*2, mapSize.y);
    }

    void DrawEdges()
    {
        foreach (var edge in m_map.Edges)
        {
            var item = GameObject.Instantiate(edgeTmpl);
            item.gameObject.SetActive(true);
            item.transform.SetParent(mapContent);
            item.transform.localPosition = Vector3.zero;
            // Endpoints come from the same GetNodePosition the nodes use, so each edge meets its
            // two node icons.
            item.SetPosition(GetNodePosition(m_map.GetNode(edge.From)), GetNodePosition(m_map.GetNode(edge.To)));

            item.transform.localScale = Vector3.one;

            m_edgeDict.Add(edge.Index, item);
        }
    }

    /// <summary>
    /// Computes x = m_hOffset + Deep*m_hSpace and y = Path*m_vSpace + m_vbottomOffset. Depth 2 and
    /// path 1 with m_vSpace 150 give (700, 300). The point is then noise-perturbed using the map's
    /// posOffset, and y is clamped inside the frame. With an unchanged noise texture, repeated
    /// calls return the same point.
    /// </summary>
    Vector3 GetNodePosition(MapNode node)
    {
        Vector3 pos = new Vector3(m_hOffset + node.Deep * m_hSpace, node.Path * m_vSpace + m_vbottomOffset);

        pos = PerturbUtils.Perturb(pos, BattleMono.GetSystem<ExploreSystem>().MapCreator.posOffset);
        pos.y = Mathf.Clamp(pos.y, m_vbottomOffset, (Frame as RectTransform).rect.size.y - m_vTopOffest);
        return pos;
    }

    public void HideExploreMap()
    {
        Frame.gameObject.SetActive(false);
    }

    public void ShowExploreMap()
    {
        incomeTxt.text = BattleMono.GetSystem<BaseBattleLogic>().GetFixedIncome().ToString();
        // Shown as a whole percentage, so 0.1 becomes 10%.
        interestTxt.text = Mathf.RoundToInt(BattleMono.GetSystem<BaseBattleLogic>().GetInterest() * 100) + "%";
        interestGoleTxt.text = "(" + BattleMono.GetSystem<BaseBattleLogic>().GetInterestCoin() + ")";

        frame.gameObject.SetActive(true);

        // Undoes the previous call's highlights first, so nodes and edges that are no longer
        // reachable fall back to the dim look.
        for (int i = 0; i < m_canExploreNode.Count; ++i)
        {
            m_nodeDict[m_canExploreNode[i]].ResetIcon();
        }
        m_canExploreNode.Clear();

        for (int i = 0; i < m_canExploreEdge.Count; ++i)
        {
            m_edgeDict[m_canExploreEdge[i]].ResetIcon();
        }
        m_canExploreEdge.Clear();

        int curNode = BattleMono.GetSystem<ExploreSystem>().CurNodeIndex;
        var exploredNodes = BattleMono.GetSystem<ExploreSystem>().ExploredNodes;

        // A negative index means no node has been entered yet, so every depth-0 node is reachable.
        if (curNode < 0)
        {
            foreach (var node in m_map.Nodes)
            {
                if (node.Deep == 0)
                {
                    m_nodeDict[node.Index].SetCanExplore();
                    m_canExploreNode.Add(node.Index);
                }
            }
        }
        else
        {
            //设置已探索节点
            for (int i = 0; i < exploredNodes.Count; ++i)
            {
                // ExploredNodes is read in visit order, and the edge between each consecutive pair
                // is lit.
                m_nodeDict[exploredNodes[i]].SetExplored();
                if (i > 0)
                {
                    m_edgeDict[m_map.GetEdge(exploredNodes[i - 1], exploredNodes[i]).Index].SetExplored();
                }
            }
            //设置可探索节点
            foreach (var edge in m_map.GetEdgesByNode(curNode))
            {
                m_edgeDict[edge.Index].SetCanExplore();
                m_nodeDict[edge.To].SetCanExplore();
                m_canExploreNode.Add(edge.To);
                m_canExploreEdge.Add(edge.Index);
            }
            //设置正在探索节点
            m_nodeDict[curNode].SetCurrent();
        }
        
    }
}
