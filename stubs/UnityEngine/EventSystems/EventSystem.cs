// Stand-in for UnityEngine.EventSystems.EventSystem with the mouse part of StandaloneInputModule.
// Each frame (EngineLoop.UiStep, before Update) the current EventSystem raycasts Input.mousePosition through every active
// raycaster (topmost first), then for Left, Right and Middle: press -> IPointerDownHandler up the parent chain (else the
// IPointerClickHandler there is the press target); release -> IPointerUpHandler on it, IPointerClickHandler when the release
// is over the same handler, else IDropHandler while dragging, then IEndDragHandler. Moving a pressed pointer past
// pixelDragThreshold sends IBeginDragHandler / IDragHandler to the IDragHandler found at press. Pointer enter/exit go to every
// object between the hovered one and the common ancestor with the previous one (left pointer only).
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

        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }
        public bool alreadySelecting { get; private set; }
        readonly PointerEventData[] pointers = new PointerEventData[3];

        void OnEnable() { systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting || selected == currentSelectedGameObject)
                return;
            alreadySelecting = true;
            ExecuteEvents.Execute<IDeselectHandler>(currentSelectedGameObject, pointer, (h, d) => h.OnDeselect(d));
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute<ISelectHandler>(currentSelectedGameObject, pointer, (h, d) => h.OnSelect(d));
            alreadySelecting = false;
        }

        /// <summary>True while the mouse is over an object hit by a raycaster (as of the last UI step).</summary>
        public bool IsPointerOverGameObject() => pointers[0] != null && pointers[0].pointerEnter != null;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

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
                    p = pointers[i] = new PointerEventData(this) { button = (PointerEventData.InputButton)i, position = pos, pointerId = -1 - i };
                }
                p.Reset();
                p.delta = pos - p.position;
                p.position = pos;
                if (i == 0)
                    RaycastAll(p, hits);
                p.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
                ProcessPress(p, i);
                if (i == 0)
                    HandlePointerExitAndEnter(p, p.pointerCurrentRaycast.gameObject);
                ProcessDrag(p);
            }
        }

        void ProcessPress(PointerEventData p, int button)
        {
            GameObject over = p.pointerCurrentRaycast.gameObject;
            if (Input.GetMouseButtonDown(button))
            {
                p.eligibleForClick = true;
                p.delta = Vector2.zero;
                p.dragging = false;
                p.pressPosition = p.position;
                p.pointerPressRaycast = p.pointerCurrentRaycast;
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != currentSelectedGameObject)
                    SetSelectedGameObject(null, p);
                GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(over, p, (h, d) => h.OnPointerDown((PointerEventData)d));
                if (pressed == null)
                    pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                float time = Time.unscaledTime;
                p.clickCount = pressed == p.lastPress && time - p.clickTime < 0.3f ? p.clickCount + 1 : 1;
                p.clickTime = time;
                p.pointerPress = pressed;
                p.rawPointerPress = over;
                p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            }
            if (Input.GetMouseButtonUp(button))
            {
                ExecuteEvents.Execute<IPointerUpHandler>(p.pointerPress, p, (h, d) => h.OnPointerUp((PointerEventData)d));
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (p.pointerPress != null && p.pointerPress == clickHandler && p.eligibleForClick)
                    ExecuteEvents.Execute<IPointerClickHandler>(p.pointerPress, p, (h, d) => h.OnPointerClick((PointerEventData)d));
                else if (p.pointerDrag != null && p.dragging)
                    ExecuteEvents.ExecuteHierarchy<IDropHandler>(over, p, (h, d) => h.OnDrop((PointerEventData)d));
                p.eligibleForClick = false;
                p.pointerPress = null;
                p.rawPointerPress = null;
                if (p.pointerDrag != null && p.dragging)
                    ExecuteEvents.Execute<IEndDragHandler>(p.pointerDrag, p, (h, d) => h.OnEndDrag((PointerEventData)d));
                p.dragging = false;
                p.pointerDrag = null;
            }
        }

        void ProcessDrag(PointerEventData p)
        {
            if (p.pointerDrag == null || !p.IsPointerMoving())
                return;
            if (!p.dragging && (!p.useDragThreshold || (p.pressPosition - p.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute<IBeginDragHandler>(p.pointerDrag, p, (h, d) => h.OnBeginDrag((PointerEventData)d));
                p.dragging = true;
            }
            if (!p.dragging)
                return;
            if (p.pointerPress != p.pointerDrag)
            {
                ExecuteEvents.Execute<IPointerUpHandler>(p.pointerPress, p, (h, d) => h.OnPointerUp((PointerEventData)d));
                p.eligibleForClick = false;
                p.pointerPress = null;
                p.rawPointerPress = null;
            }
            ExecuteEvents.Execute<IDragHandler>(p.pointerDrag, p, (h, d) => h.OnDrag((PointerEventData)d));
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
