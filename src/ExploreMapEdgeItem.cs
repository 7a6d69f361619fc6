/*
 * Draws one map edge as a thin rotated bar between two node positions and marks its state through
 * image alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using echo.common.structures;

public class ExploreMapEdgeItem : MonoBehaviour
{
    public Image itemImg;
    Vector3 m_start;
    Vector3 m_end;

    void Awake()
    {
        // Gives each edge its own material, so the _Length set later does not change other edges.
        itemImg.material = new Material(itemImg.material.shader);
    }

    public void SetPosition(Vector3 start, Vector3 end)
    {
        m_start = start;
        m_end = end;
        var vec = end - start;
        RectTransform rect = transform as RectTransform;
        // Trims 70 units off each end so the bar stops short of both node icons. A 500-unit gap
        // gives a 360-long bar starting 70 units along the direction.
        rect.anchoredPosition = m_start + vec.normalized * 70;
        rect.sizeDelta = new Vector2(vec.magnitude - 140, 6);
        // Atan2(x, y) measures clockwise from +y. Negating it and adding 90 gives the
        // counter-clockwise angle from +x that the bar's width axis needs.
        rect.localEulerAngles = new Vector3(0, 0, -Mathf.Rad2Deg * Mathf.Atan2(vec.x, vec.y) + 90);
        // _Length is the bar length counted in 20-unit steps.
        itemImg.material.SetFloat("_Length", rect.sizeDelta.x / 20f);
    }

    public void SetExplored()
    {
        Color color = itemImg.color;
        color.a = 1;
        itemImg.color = color;
    }

    public void SetCanExplore()
    {
        Color color = itemImg.color;
        color.a = 1;
        itemImg.color = color;
    }

    public void ResetIcon()
    {
        Color color = itemImg.color;
        color.a = 0.5f;
        itemImg.color = color;
    }
}
