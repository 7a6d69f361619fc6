/*
 * Turns Unity pointer drag and click events on a slot object into grid calls. A drag starts only
 * from a slot holding an item, highlights each new slot under the pointer through OnGridCheck, and
 * on release calls OnGridEnter on the target with the source grid. Targets count in the Wait
 * stage, or in any stage when they are keep slots. Messages show, clear and hide the grid hints
 * around this.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using echo.common.structures;

public class BaseGridHandler : MonoBehaviour ,IBeginDragHandler,IEventSystemHandler,IDragHandler,IEndDragHandler,IPointerClickHandler
{
    public BaseGrid Grid { get; set; }
    public Transform[] Nodes;

    public Transform GetNode(int index)
    {
        return Nodes[index];
    }

    /// <summary>
    /// A click reaches OnGridClick only while m_dragTime is at most this value; m_dragTime grows
    /// only during an active drag and is reset on drag end.
    /// </summary>
    public const float CLICK_TIME = 0.5f;

    protected bool m_isDragging;
    protected float m_dragTime;
    protected BaseGridHandler m_lastGridHandler;

    /// <summary>
    /// Stage captured at drag start; OnDrag ignores events once the battle stage has changed.
    /// </summary>
    protected eBattleStage m_startDragStage;
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (Grid.Item == null)
        {
            m_isDragging = false;
            return;
        }

        m_dragTime = 0;
        m_isDragging = true;
        m_lastGridHandler = null;
        m_startDragStage = BattleMono.GetSystem<BaseBattleLogic>().CurrentStage;

        if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage == eBattleStage.Wait)
        {
            Singleton<MsgManager>.Instance.SendMessage("BattleShowGrid", Grid.Item);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (m_isDragging && m_startDragStage == BattleMono.GetSystem<BaseBattleLogic>().CurrentStage)
        {
            m_dragTime += Time.deltaTime;

            BaseGridHandler gridHandler = GetGridHandler(eventData.pointerCurrentRaycast.gameObject);

            if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage == eBattleStage.Wait || gridHandler is KeepGridHandler)
            {
                if (gridHandler != null)
                {

                    // OnGridCheck runs only when the pointer moves onto a different slot, not on
                    // every drag event.
                    if (m_lastGridHandler != gridHandler)
                    {
                        m_lastGridHandler = gridHandler;
                        gridHandler.Grid.OnGridCheck();
                    }
                    return;
                }
            }

            // No valid target under the pointer: forget the last slot and clear all highlights.
            m_lastGridHandler = null;
            Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        }
    }
    
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        m_dragTime = 0;
        if (m_isDragging)
        {
            BaseGridHandler gridHandler = GetGridHandler(eventData.pointerCurrentRaycast.gameObject);

            // Outside Wait, a drop onto a non-keep slot skips OnGridEnter and leaves m_isDragging
            // set.
            if (BattleMono.GetSystem<BaseBattleLogic>().CurrentStage == eBattleStage.Wait || gridHandler is KeepGridHandler)
            {
                if (gridHandler != null)
                {
                    gridHandler.Grid.OnGridEnter(Grid);
                }

                m_isDragging = false;
                m_lastGridHandler = null;
            }
            Singleton<MsgManager>.Instance.SendMessage("BattleHideGrid");
            Singleton<MsgManager>.Instance.SendMessage("BattleClearCheckGrid");
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if(m_dragTime<=CLICK_TIME)
        Grid.OnGridClick();
    }

    protected BaseGridHandler GetGridHandler(GameObject obj)
    {
        // The source slot itself is excluded, so dropping back onto it does nothing; objects
        // without a BaseGridHandler yield null.
        if (obj != null && obj!=gameObject)
            return obj.GetComponent<BaseGridHandler>();

        return null;
    }
}
