/*
 * Stretches a UI image into an arrow between two points. Start must be set before End, because End
 * measures from the stored start.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIArrow : MonoBehaviour
{
    RectTransform m_rectTrans;
    Material m_arrowMat;
    private void Awake()
    {
        m_rectTrans = GetComponent<RectTransform>();
        Image img = GetComponent<Image>();
        m_arrowMat = img.material;
    }

    private  Vector3 m_start;
    public Vector3 Start
    {
        set
        {
            m_start = value;
            m_rectTrans.localPosition = value;
        }
    }

    private Vector3 m_end;
    public Vector3 End
    {
        set
        {
            m_end = value;
            // From a start of (0,0) to an end of (0,100), the width becomes 100, the rotation 90
            // degrees and the shader _Length 0.5.
            Vector3 dir = m_end - m_start;

            float dist = dir.magnitude;

            m_rectTrans.sizeDelta = new Vector2(dist, m_rectTrans.sizeDelta.y);

            m_rectTrans.eulerAngles = new Vector3(0, 0, (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));

            m_arrowMat.SetFloat("_Length", dist / 200);
        }
    }
}
