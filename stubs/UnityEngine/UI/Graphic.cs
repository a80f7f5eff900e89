// Stand-in for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image and GraphicRaycaster.
// Nothing is drawn; a Graphic is "on screen" while active and enabled. GraphicRaycaster.Raycast returns the active,
// enabled, raycastTarget Graphics whose nearest Canvas is its own, whose RectTransform screen rect holds the point and that
// no CanvasGroup with blocksRaycasts=false covers; the later one in depth-first hierarchy order (drawn on top) comes first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget = true;
        public RectTransform rectTransform => RectTransform.Of(gameObject);
        public Canvas canvas => GetComponentInParent<Canvas>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled)
                return;
            Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.canvas != canvas || CanvasGroup.BlocksNoRaycasts(g.transform))
                    continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position))
                    continue;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject, depth = i, sortingOrder = canvas.effectiveSortingOrder
                });
            }
        }
    }
}
