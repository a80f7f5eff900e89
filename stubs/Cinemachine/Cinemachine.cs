// Stand-in for Cinemachine 2.x: plain data components; the brain puts its camera on the live virtual camera, which
// sits m_CameraDistance (clamped to the minimum/maximum distance) behind its Follow target when it has a framing
// transposer. Noise is not rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public int Priority = 10;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>();
        }
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_CameraDistance = 10f;
        public float m_MinimumDistance = 1f;
        public float m_MaximumDistance = 5000f;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        void LateUpdate()
        {
            CinemachineVirtualCamera live = null;
            foreach (CinemachineVirtualCamera vcam in FindObjectsOfType<CinemachineVirtualCamera>())
            {
                if (vcam.isActiveAndEnabled && (live == null || vcam.Priority > live.Priority))
                {
                    live = vcam;
                }
            }
            if (live == null)
            {
                return;
            }
            CinemachineFramingTransposer body = live.GetCinemachineComponent<CinemachineFramingTransposer>();
            if (live.Follow != null && body != null)
            {
                live.transform.position = live.Follow.position - live.transform.forward
                    * Mathf.Clamp(body.m_CameraDistance, body.m_MinimumDistance, body.m_MaximumDistance);
            }
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
        }
    }
}
