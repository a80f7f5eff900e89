/*
 * Shakes a Cinemachine virtual camera by setting the amplitude gain of its Perlin noise component,
 * either through a direct Shake call or through the "CameraShake" event it listens for while
 * enabled. OnEnable publishes this component as the static instance and OnDisable clears it, so
 * instance is null whenever the shake object is inactive. Update counts the shake timer down and
 * drops the gain to zero once the timer runs out.
 */
using UnityEngine;
using Cinemachine;

namespace JaldaTro
{
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake instance { get; private set; }

        /// <summary>
        /// When false, Shake returns without touching the camera, while a shake already running
        /// still counts down in Update.
        /// </summary>
        public bool shake = true;
        private CinemachineVirtualCamera virtualCamera;
        private CinemachineBasicMultiChannelPerlin perlinGenerator;
        private float intensity;
        private float shakeTimer;
        private float shakeTimerTotal;

        private void OnEnable()
        {
            Setup();
        }

        private void Setup()
        {
            virtualCamera = GetComponent<CinemachineVirtualCamera>();
            instance = this;

            GenericEvents.StartListening("CameraShake", Shake);
        }

        private void OnDisable()
        {
            instance = null;

            GenericEvents.StopListening("CameraShake", Shake);
        }

        public void Shake(float intensity, float time)
        {
            if(shake == false)
            {
                return;
            }

            if(virtualCamera == null)
            {
                virtualCamera = GetComponent<CinemachineVirtualCamera>();
            }

            perlinGenerator = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            perlinGenerator.m_AmplitudeGain = intensity;
            this.intensity = intensity;
            shakeTimer = time;
            // shakeTimerTotal keeps the starting time so Update can form the remaining-time ratio.
            shakeTimerTotal = shakeTimer;
        }

        private void Update()
        {
            if(shakeTimer > 0)
            {
                shakeTimer -= Time.deltaTime;
                if(shakeTimer <= 0)
                {
                    // Once the timer has run out, shakeTimer / shakeTimerTotal is zero or below,
                    // so the Lerp factor is at least 1 and Mathf.Lerp clamps it to give 0; with
                    // intensity 2 and time 0.5, a timer of -0.01 gives a factor of 1.02 and a gain
                    // of 0.
                    perlinGenerator.m_AmplitudeGain = Mathf.Lerp(intensity, 0f, 1f - (shakeTimer / shakeTimerTotal));
                }
            }
        }
    }
}
