using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Scales a UI element in from nothing each time it is switched on, and out again on Disable,
    /// after which it switches its own GameObject off. Runs on unscaled time so it works while the
    /// game is paused.
    /// </summary>
    public class UiAnimator : MonoBehaviour
    {
        public float duration = 0.2f;
        private Vector3 scale;
        private bool closing;
        private float timer;

        void Awake()
        {
            scale = transform.localScale;
        }

        void OnEnable()
        {
            closing = false;
            timer = 0;
            transform.localScale = Vector3.zero;
        }

        void Update()
        {
            timer += Time.unscaledDeltaTime;
            float t = duration > 0 ? Mathf.Clamp01(timer / duration) : 1;
            transform.localScale = scale * (closing ? 1 - t : t);
            if (closing && t >= 1)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Calling it again while closing does not restart the animation.
        /// </summary>
        public void Disable()
        {
            if (!closing)
            {
                closing = true;
                timer = 0;
            }
        }
    }
}
