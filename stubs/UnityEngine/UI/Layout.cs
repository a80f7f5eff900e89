// Stand-in for UnityEngine.UI layout: LayoutGroup, Horizontal/Vertical/GridLayoutGroup, ContentSizeFitter, LayoutRebuilder,
// CanvasScaler. A layout group places its active RectTransform children from the top-left of its rect in hierarchy order:
// horizontal left to right, vertical top to bottom (each child keeps its size), grid in rows of cellSize (children get
// cellSize), with spacing between; alignment, padding and child size control are not applied. It runs every UI step and
// on ForceRebuildLayoutImmediate. ContentSizeFitter and CanvasScaler are data only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment;

        internal void Arrange()
        {
            RectTransform rt = RectTransform.Of(gameObject);
            Rect r = rt.rect;
            Vector2 cursor = new Vector2(r.xMin, r.yMax);
            int n = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform c))
                    continue;
                Vector2 size = Size(c);
                c.localPosition = new Vector3(cursor.x + c.pivot.x * size.x, cursor.y - (1f - c.pivot.y) * size.y, c.localPosition.z);
                Advance(size, ++n, r, ref cursor);
            }
        }

        internal abstract Vector2 Size(RectTransform child);
        internal abstract void Advance(Vector2 size, int placed, Rect area, ref Vector2 cursor);
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;

        internal override Vector2 Size(RectTransform child) => child.rect.size;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void Advance(Vector2 size, int placed, Rect area, ref Vector2 cursor) { cursor.x += size.x + spacing; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void Advance(Vector2 size, int placed, Rect area, ref Vector2 cursor) { cursor.y -= size.y + spacing; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;

        int Columns(Rect area) => constraint == Constraint.FixedColumnCount ? constraintCount
            : Mathf.Max(1, Mathf.FloorToInt((area.width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));

        internal override Vector2 Size(RectTransform child)
        {
            child.sizeDelta = cellSize;
            return cellSize;
        }

        internal override void Advance(Vector2 size, int placed, Rect area, ref Vector2 cursor)
        {
            cursor.x += cellSize.x + spacing.x;
            if (placed % Columns(area) == 0)
                cursor = new Vector2(area.xMin, cursor.y - cellSize.y - spacing.y);
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (LayoutGroup g in layoutRoot.GetComponentsInChildren<LayoutGroup>())
                if (g.isActiveAndEnabled)
                    g.Arrange();
        }

        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;
    }
}
