// Stand-in for UnityEngine.EventSystems.EventSystem with the mouse part of StandaloneInputModule.
// Each frame (EngineLoop.UiStep, before Update) the current EventSystem raycasts Input.mousePosition through every active
// raycaster (topmost first), then for Left, Right and Middle: press -> the IPointerClickHandler up the parent chain is the
// press target; release -> IPointerClickHandler on it when the release is over the same handler. Pointer enter/exit go to
// every object between the hovered one and the common ancestor with the previous one (left pointer only).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static partial void UiStep()
        {
            Canvas.UpdateCanvases();
            EventSystem es = EventSystem.current;
            if (es != null && es.isActiveAndEnabled)
                es.Process();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
            set
            {
                systems.Remove(value);
                systems.Insert(0, value);
            }
        }

        readonly PointerEventData[] pointers = new PointerEventData[3];

        void OnEnable() { systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        /// <summary>Hits of every active raycaster: higher Canvas sortingOrder first, then later drawn (deeper) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster module in FindObjectsOfType<BaseRaycaster>())
                if (module.IsActive())
                    module.Raycast(eventData, raycastResults);
            List<RaycastResult> sorted = raycastResults.OrderByDescending(r => r.sortingOrder).ThenByDescending(r => r.depth).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(sorted);
        }

        internal void Process()
        {
            Vector3 mouse = Input.mousePosition;
            Vector2 pos = new Vector2(mouse.x, mouse.y);
            List<RaycastResult> hits = new List<RaycastResult>();
            for (int i = 0; i < 3; i++)
            {
                PointerEventData p = pointers[i];
                if (p == null)
                {
                    p = pointers[i] = new PointerEventData(this) { button = (PointerEventData.InputButton)i };
                }
                p.position = pos;
                if (i == 0)
                    RaycastAll(p, hits);
                p.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
                ProcessPress(p, i);
                if (i == 0)
                    HandlePointerExitAndEnter(p, p.pointerCurrentRaycast.gameObject);
            }
        }

        void ProcessPress(PointerEventData p, int button)
        {
            GameObject over = p.pointerCurrentRaycast.gameObject;
            // Only IPointerClickHandler is looked up and sent here, with no pointer down, pointer
            // up, select or drag events, unlike Unity's StandaloneInputModule, which sends those
            // too.
            if (Input.GetMouseButtonDown(button))
                p.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (Input.GetMouseButtonUp(button))
            {
                if (p.pointerPress != null && p.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                    ExecuteEvents.Execute<IPointerClickHandler>(p.pointerPress, p, (h, d) => h.OnPointerClick((PointerEventData)d));
                p.pointerPress = null;
            }
        }

        void HandlePointerExitAndEnter(PointerEventData p, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || p.pointerEnter == null)
            {
                foreach (GameObject go in p.hovered.ToArray())
                    ExecuteEvents.Execute<IPointerExitHandler>(go, p, (h, d) => h.OnPointerExit((PointerEventData)d));
                p.hovered.Clear();
                if (newEnterTarget == null)
                {
                    p.pointerEnter = null;
                    return;
                }
            }
            if (p.pointerEnter == newEnterTarget)
                return;
            Transform commonRoot = null;
            for (Transform a = p.pointerEnter != null ? p.pointerEnter.transform : null; a != null && commonRoot == null; a = a.parent)
                for (Transform b = newEnterTarget.transform; b != null; b = b.parent)
                    if (a == b)
                    {
                        commonRoot = a;
                        break;
                    }
            for (Transform t = p.pointerEnter != null ? p.pointerEnter.transform : null; t != null && t != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, p, (h, d) => h.OnPointerExit((PointerEventData)d));
                p.hovered.Remove(t.gameObject);
            }
            p.pointerEnter = newEnterTarget;
            for (Transform t = newEnterTarget.transform; t != null && t != commonRoot; t = t.parent)
            {
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, p, (h, d) => h.OnPointerEnter((PointerEventData)d));
                p.hovered.Add(t.gameObject);
            }
        }
    }
}
