// Stand-in for UnityEngine.RectTransform and RectTransformUtility, in screen pixels for screen-space canvases.
// Geometry rule: rect = (-pivot * size, size) with size = sizeDelta, plus parent rect size * (anchorMax - anchorMin) when
// the anchors stretch under a RectTransform parent. position (from Transform) is the pivot's point; localPosition is
// relative to the parent's pivot (anchors do not offset it). The screen rect is rect scaled by lossyScale and placed at
// position; rotation is ignored.

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        Vector2 StretchSize()
        {
            if (!(parent is RectTransform p) || (anchorMin == anchorMax))
                return Vector2.zero;
            Rect pr = p.rect;
            return new Vector2(pr.width * (anchorMax.x - anchorMin.x), pr.height * (anchorMax.y - anchorMin.y));
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + StretchSize();
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        internal Rect ScreenRect()
        {
            Rect r = rect;
            Vector3 p = position;
            Vector3 s = lossyScale;
            return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
        }

        /// <summary>The object's RectTransform; one is added (replacing its Transform, like Unity) when it has none.</summary>
        internal static RectTransform Of(GameObject go) => go.transform as RectTransform ?? go.AddComponent<RectTransform>();
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => rect.ScreenRect().Contains(screenPoint);
    }
}
