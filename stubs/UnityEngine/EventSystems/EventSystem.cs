// Stand-in for the Unity engine: UnityEngine.EventSystems – the event data the player hands to the
// handler interfaces of the objects it points at, and the EventSystem itself.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;

        /// <summary>The most recently enabled EventSystem.</summary>
        public static EventSystem current
        {
            get { return s_current; }
        }

        protected virtual void OnEnable()
        {
            s_current = this;
        }

        protected virtual void OnDisable()
        {
            if (ReferenceEquals(s_current, this))
                s_current = null;
        }
    }

    /// <summary>The sending event system is not kept: no handler here asks for it.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        /// <summary>The object the pointer is over.</summary>
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
