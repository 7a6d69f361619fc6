/*
 * Background behind a UI. On Start it fades its image to 0.25 alpha over 0.4 seconds, and a click
 * closes the bound UI only when InitBG enabled click-to-close.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class UIModelBG : MonoBehaviour
{
    private UIBase m_ui;
    private bool m_clickClose;
    public Image image;

    public void InitBG(UIBase ui, bool clickClose)
    {
        m_ui = ui;
        m_clickClose = clickClose;
    }

    public void OnClick()
    {
        if (m_clickClose && m_ui != null)
        {
            m_ui.Close();
        }
    }

    private void Start()
    {
        image.DOFade(0.25f, 0.4f);
    }
}
