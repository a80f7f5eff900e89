// Stand-in for UnityEngine.UI layout: VerticalLayoutGroup. It places its active RectTransform children from the top-left
// of its rect in hierarchy order, top to bottom, each keeping its size; alignment, padding, spacing and child size control
// are not applied. It runs every UI step.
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
}
