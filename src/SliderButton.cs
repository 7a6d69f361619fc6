/*
 * Two-state toggle. The IsOn setter snaps the handle right or left and hides or shows the close
 * image at once, without raising onValueChanged. OnClickHandler animates over 0.1s, and it flips
 * the state and invokes onValueChanged only when the handle's move finishes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SliderButton : MonoBehaviour
{
    public Button handler;
    public Image closeImg;
    public Transform leftPos;
    public Transform rightPos;

    private bool m_isOn;
    public bool IsOn
    {
        get { return m_isOn; }
        set
        {
            m_isOn = value;
            if (m_isOn)
            {
                handler.transform.localPosition = rightPos.localPosition;
                closeImg.gameObject.SetActive(false);
            }
            else
            {
                handler.transform.localPosition = leftPos.localPosition;
                closeImg.gameObject.SetActive(true);
            }
        }
    }
    public Action<bool> onValueChanged;


    public void OnClickHandler()
    {
        // m_isOn keeps its old value until the move tween completes, so the branch is chosen from
        // the state before the click.
        if (m_isOn)
        {
            handler.transform.DOLocalMove(leftPos.localPosition, 0.1f).onComplete = () =>
            {
                m_isOn = !m_isOn;
                onValueChanged?.Invoke(m_isOn);
            };
            // Turning off fades the close image in from transparent; turning on fades it out and
            // deactivates it at the end of the fade.
            closeImg.gameObject.SetActive(true);
            closeImg.color = new Color(1,1,1,0);
            closeImg.DOFade(1, 0.1f);
        }
		else
		{
            handler.transform.DOLocalMove(rightPos.localPosition, 0.1f).onComplete = () =>
            {
                m_isOn = !m_isOn;
                onValueChanged?.Invoke(m_isOn);
            };
            closeImg.color = new Color(1, 1, 1, 1);
            closeImg.DOFade(0, 0.1f).onComplete = () =>
            {
                closeImg.gameObject.SetActive(false);
            };
        }
    }

}
