/*
 * Single music player for the scene. PlayTrack stores the track and sets its clip and loop on the
 * shared AudioSource. It then starts playback at full volume or through the StartFade coroutine.
 * When TransitionEvents.OnFadeIn fires, the music fades to silence and stops, but only if the last
 * PlayTrack asked for that. The static instance is found lazily in the scene, and PlayTrack does
 * nothing when none exists.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class SountrackManager : MonoBehaviour
    {
        private static SountrackManager sountrackManager;
        public static SountrackManager instance
        {
            get
            {
                if (!sountrackManager)
                {
                    // Looked up once and cached; with none in the scene, null is returned and the
                    // lookup repeats on the next access.
                    sountrackManager = FindObjectOfType(typeof(SountrackManager)) as SountrackManager;

                    if (!sountrackManager)
                    {
                        return null;
                    }
                }

                return sountrackManager;
            }
        }

        bool endOnSceneChange = true;
        public Soundtrack currentTrack;
        public AudioSource audioSource;

        void OnEnable()
        {
            TransitionEvents.OnFadeIn += FadeSoundtrackOut;
        }

        void OnDisable()
        {
            TransitionEvents.OnFadeIn -= FadeSoundtrackOut;
        }

        public static void PlayTrack(Soundtrack soundtrack, bool endOnSceneChange, string layer)
        {
            if (instance == null) { return; }

            instance.currentTrack = soundtrack;
            instance.audioSource.clip = soundtrack.audioClip;
            instance.audioSource.loop = soundtrack.loop;
            instance.endOnSceneChange = endOnSceneChange;
            if (soundtrack.fadeIn)
            {
                // The fade starts from the AudioSource's current volume, not from zero, and rises
                // to 1 over fadeTime seconds.
                instance.StartCoroutine(StartFade(instance.audioSource, soundtrack.fadeTime,1));
            }
            else
            {
                instance.audioSource.volume = 1;
                instance.audioSource.Play();
            }
        }

        void FadeSoundtrackOut(float time)
        {
            if (endOnSceneChange)
            {
                StartCoroutine(StartFade(audioSource, time, 0, true));
            }
            // Cleared after any fade-in event, so a later event leaves the music playing until
            // PlayTrack sets the flag again.
            endOnSceneChange = false;
        }


        /// <summary>
        /// Fades the volume of an AudioSource in or out over a specified duration and target volume
        /// </summary>
        /// <param name="audioSource">The AudioSource to fade</param>
        /// <param name="duration">The duration of the fade in seconds</param>
        /// <param name="targetVolume">The target volume of the fade</param>
        /// <param name="stop">Should we stop it at the end (in fade out)?</param>
        public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume, bool stop = false)
        {
            if (!stop)
            {
                audioSource.Play();
            }
            float currentTime = 0;
            float start = audioSource.volume;

            // Lerp clamps its fraction, so the last step lands on the target: with start 0.5,
            // target 0 and 2 seconds, volume is 0.25 after 1 second and 0 at the end. A zero
            // duration skips the loop and leaves the volume as it was.
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
                yield return null;
            }

            if (stop)
            {
                audioSource.Stop();
                audioSource.clip = null;
            }
        }
    }
}
