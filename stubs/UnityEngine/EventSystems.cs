// Part of the stand-in for the Unity engine: UnityEngine.EventSystems. The pointer handler
// interfaces, the event data, the EventSystem component (current, whether the pointer is over an
// object), and the delivery of an event to the handlers of an object (used by Host.Click,
// Host.Enter and Host.Exit, which stand in for the input module's raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public float distance;
        public Vector3 worldPosition;

        public GameObject gameObject { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public GameObject pointerEnter { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public Vector2 position { get; set; }
        public Camera enterEventCamera => null;
    }

    /// <summary>The scene's event system: current is the last one enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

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
        internal static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> functor)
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
        internal static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> functor)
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
