// Part of the stand-in for the Unity engine: UnityEngine.EventSystems. The pointer handler
// interfaces, the event data, the EventSystem component (current, whether the pointer is over an
// object), and the delivery of an event to the handlers of an object (used by Host.Click,
// Host.Enter and Host.Exit, which stand in for the input module's raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public float distance;
        public Vector3 worldPosition;

        public GameObject gameObject { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public Vector2 position { get; set; }
        public Camera enterEventCamera => null;
    }

    /// <summary>The scene's event system: current is the last one enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>True while the pointer is over an object (Host.Enter until Host.Exit).</summary>
        public bool IsPointerOverGameObject() => Host.Hovered != null;

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }

    /// <summary>Delivery of an event to handlers, as Unity's ExecuteEvents.</summary>
    internal static class ExecuteEvents
    {
        /// <summary>Calls the handler on every active, enabled component of the object that implements T.</summary>
        internal static bool Execute<T>(GameObject target, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            List<T> handlers = new List<T>();
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is T handler && !(c is Behaviour b && !b.isActiveAndEnabled) && !c.m_Destroyed)
                {
                    handlers.Add(handler);
                }
            }
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, data);
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on the nearest of the object and its parents that has a T handler; returns it.</summary>
        internal static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, data, functor))
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
