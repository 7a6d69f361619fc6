/*
 * Shows one map node as an icon whose sprite, size and alpha reflect its state. Clicks go to
 * ExploreSystem.ExploreNode, and presses briefly shrink the icon. Setup must run before any other
 * method, because they all read the stored node. ExploreMapUI calls ResetIcon, SetCanExplore,
 * SetExplored and SetCurrent to move a node between looks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using echo.common.structures;

public class ExploreMapNodeItem : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
{
    public Image iconImg;
    public Button iconBtn;

    MapNode m_curNode;

    /// <summary>
    /// Pairs of normal and selected sprites, one pair per event type: the normal sprite sits at
    /// EventType*2 and the selected one at EventType*2+1.
    /// </summary>
    static string[] s_icons = new string[]
    {
        "Explore/level_map_icon_enemy",
        "Explore/level_map_icon_enemy_select",
        "Explore/level_map_icon_merchant",
        "Explore/level_map_icon_merchant_select",
        "Explore/level_map_icon_conversation",
        "Explore/level_map_icon_conversation_select",
    };

    static string s_unknownIcon = "Explore/level_map_icon_unknown";
    static string s_unknownIconSelect = "Explore/level_map_icon_unknown_select";
    static string s_explored = "Explore/level_map_icon_complete03";

    public void Setup(MapNode node)
    {
        m_curNode = node;

        // Unknown nodes hide their event type behind the unknown icon.
        if (m_curNode.Unknown)
        {
            iconImg.sprite = AtlasManager.GetSprite(s_unknownIcon);
        }
        else
        {
            iconImg.sprite = AtlasManager.GetSprite(s_icons[(int)m_curNode.EventType * 2]);
        }
    }

    /// <summary>
    /// Explored look: the completion sprite at full alpha and 128 size.
    /// </summary>
    public void SetExplored()
    {
        iconImg.sprite = AtlasManager.GetSprite(s_explored);
        Color color = iconImg.color;
        color.a = 1;
        iconImg.color = color;
        iconImg.rectTransform.sizeDelta = new Vector2(128, 128);
    }

    /// <summary>
    /// Same look as an explored node. ExploreMapUI calls this last for the current node, so it wins
    /// over other states.
    /// </summary>
    public void SetCurrent()
    {
        iconImg.sprite = AtlasManager.GetSprite(s_explored);
        Color color = iconImg.color;
        color.a = 1;
        iconImg.color = color;
        iconImg.rectTransform.sizeDelta = new Vector2(128, 128);
    }

    /// <summary>
    /// Reachable look: the selected sprite of the node's kind, or the selected unknown sprite, at
    /// full alpha and the larger 128 size.
    /// </summary>
    public void SetCanExplore()
    {
        if (m_curNode.Unknown)
        {
            iconImg.sprite = AtlasManager.GetSprite(s_unknownIconSelect);
        }
        else
        {
            iconImg.sprite = AtlasManager.GetSprite(s_icons[(int)m_curNode.EventType * 2 + 1]);
        }

        Color color = iconImg.color;
        color.a = 1;
        iconImg.color = color;

        iconImg.rectTransform.sizeDelta = new Vector2(128, 128);
    }

    /// <summary>
    /// Dim look for nodes not reachable now: the normal sprite, 100 size, half alpha.
    /// </summary>
    public void ResetIcon()
    {
        if (m_curNode.Unknown)
        {
            iconImg.sprite = AtlasManager.GetSprite(s_unknownIcon);
        }
        else
        {
            iconImg.sprite = AtlasManager.GetSprite(s_icons[(int)m_curNode.EventType * 2]);
        }
        iconImg.rectTransform.sizeDelta = new Vector2(100, 100);
        Color color = iconImg.color;
        color.a = 0.5f;
        iconImg.color = color;
    }

    public void OnClickNode()
    {
        BattleMono.GetSystem<ExploreSystem>().ExploreNode(m_curNode.Index);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Shrinks only nodes deeper than the current depth reported by ExploreSystem.
        if (m_curNode.Deep > BattleMono.GetSystem<ExploreSystem>().GetCurDeep())
        {
            // Stops any running scale tween so the new one starts from the present scale.
            transform.DOKill(false);
            transform.DOScale(0.9f, 0.1f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Always returns to full scale on release, whether or not the press shrank the node.
        transform.DOKill(false);
        transform.DOScale(1, 0.1f);
    }

}
