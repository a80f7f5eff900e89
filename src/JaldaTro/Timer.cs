using System.Collections;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Coroutine helpers for delayed callbacks; the caller has to run them with StartCoroutine.
    /// </summary>
    public class Timer
    {
        public static IEnumerator Start(float duration, System.Action callback)
        {
            return Start(duration, false, callback);
        }

        /// <summary>
        /// Initiates the timer.
        /// </summary>
        /// <param name="duration">Duration in seconds.</param>
        /// <param name="callback">Function that will be called after the timer's finished.</param>
        public static IEnumerator Start(float duration, bool repeat, System.Action callback)
        {
            // With repeat set, this loops until the coroutine is stopped. WaitForSeconds uses
            // scaled time, so a timeScale of 0 pauses it.
            do
            {
                yield return new WaitForSeconds(duration);
                callback?.Invoke();
            }
            while (repeat);
        }

        // Timer that uses Realtime so it ignores Time.timeScale when it counts
        // Used for scenarios where the gameplay is frozen (dialogues, gameover, etc), and something needs to be made after
        // but it cannot use an Update() function for some reason.
        public static IEnumerator StartRealtime(float time, System.Action callback)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
            callback?.Invoke();
        }

        /// <summary>
        /// Runs the callback at the end of the current frame, after rendering, not at the start of
        /// the next frame.
        /// </summary>
        public static IEnumerator NextFrame(System.Action callback)
        {
            yield return new WaitForEndOfFrame();
            callback?.Invoke();
        }
    }
}
