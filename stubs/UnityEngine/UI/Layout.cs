// Stand-in for UnityEngine.UI layout: VerticalLayoutGroup. It places its active RectTransform children from the top-left
// of its rect in hierarchy order, top to bottom, each keeping its size; alignment, padding, spacing and child size control
// are not applied. It runs every UI step.
// CanvasScaler: with ScaleWithScreenSize it sets its root canvas's scaleFactor to the screen width over the reference
// width (Unity's default match, on the width) when enabled and every frame, so the canvas keeps the reference layout whole
// at every screen size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
        internal void Arrange()
        {
            RectTransform rt = RectTransform.Of(gameObject);
            Rect r = rt.rect;
            Vector2 cursor = new Vector2(r.xMin, r.yMax);
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform c))
                    continue;
                Vector2 size = c.rect.size;
                c.localPosition = new Vector3(cursor.x + c.pivot.x * size.x, cursor.y - (1f - c.pivot.y) * size.y, c.localPosition.z);
                cursor.y -= size.y;
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);

        void OnEnable() { Handle(); }

        void Update() { Handle(); }

        void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && canvas != null && canvas.isRootCanvas)
                canvas.scaleFactor = Screen.width / referenceResolution.x;
        }
    }
}
