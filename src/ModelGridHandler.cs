/*
 * Drag handler for model slots that limits drags and clicks to the Wait stage and blocks dragging
 * from enemy slots, adding the arrow display around the base behavior.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using echo.common.structures;

public class ModelGridHandler : BaseGridHandler
{
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage != eBattleStage.Wait)
            return;

        // Enemy slots never start a drag, so their roles can't be moved by hand.
        if (this.Grid is EnemyGrid)
        {
            return;
        }

        base.OnBeginDrag(eventData);
        if (m_isDragging)
        {
            Singleton<MsgManager>.Instance.SendMessage(
            "BattleShowArrow", false, this.transform.position);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        // Leaving Wait mid-drag cancels it, so the base OnEndDrag then skips its drop handling.
        if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage != eBattleStage.Wait)
        {
            m_isDragging = false;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Enemy slots skip the end of a drag as well, matching the blocked start.
        if (this.Grid is EnemyGrid)
        {
            return;
        }

        base.OnEndDrag(eventData);
        Singleton<MsgManager>.Instance.SendMessage("BattleHideArrow");
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage == eBattleStage.Wait)
        {
            base.OnPointerClick(eventData);
        }
    }
}
