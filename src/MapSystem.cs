/*
 * Maintains a 12-by-6 navigation grid with one node per whole-number cell and records in each
 * node's ExtraInfo the role occupying it. SetupMap must run before any lookup, since every other
 * method reads the graph it builds. Positions map to nodes by rounding x and z and clamping into
 * the grid. Binding a role moves its claim from its previous node to the new one.
 */
using echo.common.container;
using echo.common.graph;
using UnityEngine;

public class MapSystem : Aspect
{
    private const int MAP_HEIGHT = 6;
    private const int MAP_WIDTH = 12;

    //存储障碍，影响导航的计算
    public SparseGraph<NavGraphNode, NavGraphEdge> NavGraph { get { return m_navGraph; } }

    private SparseGraph<NavGraphNode, NavGraphEdge> m_navGraph;
    private Transform m_unitParent;

    public void SetupMap()
    {
        SetupNavGraph();
    }

    /// <summary>
    /// Each node links only to neighbours already added: left, below, below-left and below-right,
    /// so each adjacent pair gets a single edge. Straight links cost 1 and diagonals sqrt(2), about
    /// 1.414. The neighbour indices assume AddNode numbers nodes in insertion order, giving index =
    /// j * 12 + i.
    /// </summary>
    void SetupNavGraph()
    {
        m_navGraph = new SparseGraph<NavGraphNode, NavGraphEdge>();
        float sqr2 = Mathf.Sqrt(2);
        for (int j = 0; j < MAP_HEIGHT; ++j)
        {
            for (int i = 0; i < MAP_WIDTH; ++i)
            {
                NavGraphNode node = new NavGraphNode(new Vector3(i, 0, j));
                m_navGraph.AddNode(node);
                if (i > 0)
                {
                    m_navGraph.AddEdge(new NavGraphEdge(node.Index, node.Index - 1, 1f));
                }
                if (j > 0)
                {
                    m_navGraph.AddEdge(new NavGraphEdge(node.Index, node.Index - MAP_WIDTH, 1f));
                }

                if (i > 0 && j > 0)
                {
                    m_navGraph.AddEdge(new NavGraphEdge(node.Index, node.Index - MAP_WIDTH - 1, sqr2));
                }

                if (i < MAP_WIDTH - 1 && j > 0)
                {
                    m_navGraph.AddEdge(new NavGraphEdge(node.Index, node.Index - MAP_WIDTH + 1, sqr2));
                }
            }
        }
    }

    /// <summary>
    /// Rounds x and z to the nearest cell and clamps them into the grid, so positions off the map
    /// still yield an edge node. Example: (3.6, 0, 7.2) rounds to x 4, z 7, clamps z to 5 and
    /// returns 5 * 12 + 4 = 64.
    /// </summary>
    public int GetClosestNodeIndex(Vector3 pos)
    {
        var x = Mathf.RoundToInt(pos.x);
        var y = Mathf.RoundToInt(pos.z);
        x = Mathf.Clamp(x, 0, MAP_WIDTH - 1);
        y = Mathf.Clamp(y, 0, MAP_HEIGHT - 1);
        return y * MAP_WIDTH + x;
    }

    public NavGraphNode GetClosestNode(Vector3 pos)
    {
        return m_navGraph.GetNode(GetClosestNodeIndex(pos));
    }

    public void BindRole(Role role)
    {
        // The old node is cleared only while it still holds this role, so a role that has since
        // claimed the node is not evicted. Without a model, the role ends up claiming no node but
        // keeps its old MapNode value.
        if (role.MapNode >= 0 && m_navGraph.GetNode(role.MapNode).ExtraInfo == role)
        {

            m_navGraph.GetNode(role.MapNode).ExtraInfo = null;
        }
        if (role.Model != null)
        {
            //首先找到当前占位的网格
            role.MapNode = GetClosestNodeIndex(role.Model.transform.localPosition);
            m_navGraph.GetNode(role.MapNode).ExtraInfo = role;
        }
    }

    public void BindRole(Role role, Vector3 position)
    {
        if (role.MapNode >= 0 && m_navGraph.GetNode(role.MapNode).ExtraInfo == role)
        {
            m_navGraph.GetNode(role.MapNode).ExtraInfo = null;
        }
        role.MapNode = GetClosestNodeIndex(position);
        m_navGraph.GetNode(role.MapNode).ExtraInfo = role;
    }

    /// <summary>
    /// MapNode is kept; a later bind or release clears the node only while it still holds this
    /// role.
    /// </summary>
    public void ReleaseRole(Role role)
    {
        if (role.MapNode >= 0 && m_navGraph.GetNode(role.MapNode).ExtraInfo == role)
        {
            m_navGraph.GetNode(role.MapNode).ExtraInfo = null;
        }
    }

    public void ResetMap()
    {
        foreach (var node in m_navGraph.Nodes)
        {
            node.ExtraInfo = null;
        }
    }

    public bool IsNodeTaken(Vector3 pos)
    {
        return m_navGraph.GetNode(GetClosestNodeIndex(pos)).ExtraInfo != null;
    }

    public Role GetNodeRole(Vector3 pos)
    {
        return m_navGraph.GetNode(GetClosestNodeIndex(pos)).ExtraInfo as Role;
    }

    public Vector3 GetNodePosition(int nodeIndex)
    {
        return m_navGraph.GetNode(nodeIndex).Position;
    }

    /// <summary>
    /// Draws cost-1 links in yellow and diagonal links in cyan, plus a blue unit square around each
    /// occupied node. The UnitNode transform is looked up once and then cached.
    /// </summary>
    public void DebugUpdate(float deltaTime)
    {
        if (m_unitParent == null)
        {
            m_unitParent = GameObject.Find("UnitNode").transform;
        }
        foreach (var edge in m_navGraph.Edges)
        {
            Debug.DrawLine(m_unitParent.TransformPoint(m_navGraph.GetNode(edge.From).Position),
                m_unitParent.TransformPoint(m_navGraph.GetNode(edge.To).Position),
                edge.Cost == 1 ? Color.yellow : Color.cyan);
        }
        foreach (var node in m_navGraph.Nodes)
        {
            if (node.ExtraInfo != null)
            {
                Debug.DrawLine(m_unitParent.TransformPoint(node.Position + new Vector3(0.5f, 0, 0.5f)),
                    m_unitParent.TransformPoint(node.Position + new Vector3(0.5f, 0, -0.5f)), Color.blue);
                Debug.DrawLine(m_unitParent.TransformPoint(node.Position + new Vector3(0.5f, 0, -0.5f)),
                    m_unitParent.TransformPoint(node.Position + new Vector3(-0.5f, 0, -0.5f)), Color.blue);
                Debug.DrawLine(m_unitParent.TransformPoint(node.Position + new Vector3(-0.5f, 0, -0.5f)),
                    m_unitParent.TransformPoint(node.Position + new Vector3(-0.5f, 0, 0.5f)), Color.blue);
                Debug.DrawLine(m_unitParent.TransformPoint(node.Position + new Vector3(-0.5f, 0, 0.5f)),
                    m_unitParent.TransformPoint(node.Position + new Vector3(0.5f, 0, 0.5f)), Color.blue);
            }
        }
    }
}
