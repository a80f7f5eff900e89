// Stand-in for UnityEngine Canvas, CanvasGroup and RenderMode. Nothing is drawn. A root Canvas that is not WorldSpace
// drives its RectTransform to the screen (pivot at the centre, position (Screen.width/2, Screen.height/2, 0), size
// Screen/scaleFactor, scale scaleFactor) when it wakes and every UI step, so its children are laid out in screen pixels.
// Every render mode uses screen-pixel rects (no camera projection). A nested Canvas without overrideSorting takes its
// parent's sorting order. A CanvasGroup with blocksRaycasts=false (or interactable=false) covers its subtree up to a group
// with ignoreParentGroups.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public bool overrideSorting;
        public float scaleFactor = 1f;

        Canvas parentCanvas => transform.parent != null ? transform.parent.GetComponentInParent<Canvas>() : null;
        public bool isRootCanvas => parentCanvas == null;
        internal int effectiveSortingOrder => overrideSorting || isRootCanvas ? sortingOrder : parentCanvas.effectiveSortingOrder;

        void Awake() { Drive(); }

        void Drive()
        {
            if (renderMode == RenderMode.WorldSpace || !isRootCanvas)
                return;
            RectTransform rt = RectTransform.Of(gameObject);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.sizeDelta = new Vector2(Screen.width / scaleFactor, Screen.height / scaleFactor);
            rt.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }

        /// <summary>The UI step's first part: root canvases follow the screen, then active layout groups arrange.</summary>
        internal static void UpdateCanvases()
        {
            foreach (Canvas c in FindObjectsOfType<Canvas>())
                c.Drive();
            foreach (VerticalLayoutGroup g in FindObjectsOfType<VerticalLayoutGroup>())
                if (g.isActiveAndEnabled)
                    g.Arrange();
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        static bool Allows(Transform t, System.Func<CanvasGroup, bool> allows)
        {
            for (; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled)
                    {
                        if (!allows(g))
                            return false;
                        if (g.ignoreParentGroups)
                            return true;
                    }
            return true;
        }

        internal static bool BlocksNoRaycasts(Transform t) => !Allows(t, g => g.blocksRaycasts);
        internal static bool AllowsInteraction(Transform t) => Allows(t, g => g.interactable);
    }
}
