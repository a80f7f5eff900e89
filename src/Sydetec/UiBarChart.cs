/*
 * Draws a screen-space bar over a world target, filled in proportion to valueForeground against
 * valueBackground. Each frame that has a target and a rect, it projects a point 2.2 units above
 * the target through the main camera and resizes the fill. With autoHide on, the bar deactivates
 * itself after hideTime seconds. Setup swaps in a new target and values and restarts that
 * countdown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using Sirenix.OdinInspector;

namespace Sydetec
{
    public class UiBarChart : MonoBehaviour
    {
        public Transform target;

        public float valueForeground = 50;
        public float valueBackground = 150;
        public bool autoHide = true;
        public float hideTime = 2;

        public RectTransform rectTransform;
        public RectTransform foregroundObj;
        public RectTransform backgroundObj;
        public Image foregroundImg;
        public Image backgroundImg;

        public Color foregroundColor;
        public Color backgroundColor;

        private float hideTimeCounter;

        /// <summary>
        /// The colors set in the inspector are replaced here by the GameManager's friend and enemy
        /// colors.
        /// </summary>
        void Start()
        {
            foregroundColor = GameManager.instance.friendColor;
            backgroundColor = GameManager.instance.enemyColor;
            foregroundImg.color = foregroundColor;
            backgroundImg.color = backgroundColor;
            hideTimeCounter = 0;
        }

        void Update()
        {
            if (target != null)
            {
                if (rectTransform != null)
                {
                    Vector3 targetPosition = new Vector3(target.position.x, target.position.y + 2.2f, target.position.z);
                    Vector3 newPosition = Camera.main.WorldToScreenPoint(targetPosition);
                    rectTransform.position = newPosition;
                    SetPercentage();
                }
            }
            
            // With autoHide the bar deactivates after hideTime seconds; calling Setup again starts
            // the count again.
            if (autoHide)
            {
                hideTimeCounter += Time.deltaTime;
                if (hideTimeCounter >= hideTime)
                {
                    hideTimeCounter = 0;
                    gameObject.SetActive(false);
                }
            }
        }

        void SetPercentage()
        {
            float width = backgroundObj.rect.width;
            // Example: a background width of 200, foreground value 50 and background value 150
            // give 200*50/150 ≈ 66.7. The result is clamped to 0..width, so a value above the
            // maximum fills the bar and a negative one empties it. A zero valueBackground with a
            // positive foreground gives infinity, which the clamp turns into the full width.
            float newWidth = (width * valueForeground) / valueBackground;
            if (newWidth > width) { newWidth = width; }
            if (newWidth < 0) { newWidth = 0; }
            foregroundObj.sizeDelta = new Vector2(newWidth, backgroundObj.rect.height);
        }

        public void Setup(Transform newTarget, float newValueForeground, float newValueBackground, bool useAutoHide = true)
        {
            target = newTarget;
            valueForeground = newValueForeground;
            valueBackground = newValueBackground;
            autoHide = useAutoHide;
            hideTimeCounter = 0;
        }
    }
}
