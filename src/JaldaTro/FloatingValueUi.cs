/*
 * Keeps a screen-space text attached to a world point: each frame it projects the point through
 * the main camera, then lifts it by riseSpeed times the time elapsed.
 */
using UnityEngine;
using TMPro;

namespace JaldaTro
{
    /// <summary>
    /// A text shown over a world position that rises and is removed after its duration.
    /// </summary>
    public class FloatingValueUi : MonoBehaviour
    {
        public TextMeshProUGUI valueText;
        public float riseSpeed = 40f;
        private Vector3 worldPosition;
        private float duration;
        private float counter;

        public void Setup(Vector3 worldPosition, string text, float duration)
        {
            this.worldPosition = worldPosition;
            this.duration = duration;
            counter = 0;
            valueText.text = text;
            // Placed at once, so the text never shows at its prefab position before its first
            // Update.
            UpdatePosition();
        }

        void Update()
        {
            counter += Time.deltaTime;
            UpdatePosition();
            if (counter >= duration)
            {
                Destroy(gameObject);
            }
        }

        void UpdatePosition()
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
            // With riseSpeed 40 and counter 0.5 the text sits 20 pixels above the projected point.
            screenPosition.y += riseSpeed * counter;
            transform.position = screenPosition;
        }
    }
}
