/*
 * Press feedback: shrinks the object to 0.9 on pointer down and back to 1 on pointer up, each over
 * 0.1s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class UIButtonEffect : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        // Killing the running tween first stops quick presses from leaving two scale tweens
        // fighting.
        transform.DOKill();
        transform.DOScale(0.9f, .1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOKill();
        transform.DOScale(1f, .1f);
    }
}
