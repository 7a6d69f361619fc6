/*
 * Keep-slot drag handler that adds the arrow display: a drag that starts sends BattleShowArrow
 * with true and this slot's position, and ending any drag hides the arrow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using echo.common.structures;

public class KeepGridHandler : BaseGridHandler
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (m_isDragging)
        {
            Singleton<MsgManager>.Instance.SendMessage(
            "BattleShowArrow", true, this.transform.position);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        Singleton<MsgManager>.Instance.SendMessage("BattleHideArrow");
    }
}
