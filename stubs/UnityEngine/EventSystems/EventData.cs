// Stand-in for UnityEngine.EventSystems event data and handler interfaces: BaseEventData, PointerEventData,
// RaycastResult, UIBehaviour, BaseRaycaster, the pointer enter/exit/click handlers, and ExecuteEvents (send to a
// GameObject's handlers / find the first handler up the parent chain).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button;
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public List<GameObject> hovered = new List<GameObject>();
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
        public int sortingOrder;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static bool ShouldSend(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        /// <summary>Calls every active handler of type T on target; true when there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return false;
            List<T> handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && ShouldSend(c))
                    handlers.Add(h);
            // As the engine does, an exception from a handler is logged and the event goes on to the next one.
            foreach (T h in handlers)
            {
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            foreach (Component c in go.GetComponents<Component>())
                if (c is T && ShouldSend(c))
                    return true;
            return false;
        }

        /// <summary>The first object from root up its parent chain that has an active handler of type T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && CanHandleEvent<T>(t.gameObject))
                    return t.gameObject;
            return null;
        }
    }
}
