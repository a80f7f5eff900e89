// Stand-in for Cinemachine 2.x: plain data components; the brain puts its camera on the live virtual camera, which
// sits m_CameraDistance (clamped to the minimum/maximum distance) behind its Follow target when it has a framing
// transposer, reaching it over its damping time (per axis of the camera, 1 s by default; at once when it goes live); a
// target group's transform stands at the weighted centre of its members. Noise is not rendered.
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
        public float m_XDamping = 1f;
        public float m_YDamping = 1f;
        public float m_ZDamping = 1f;
    }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [System.Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];

        public void AddMember(Transform t, float weight, float radius)
        {
            System.Array.Resize(ref m_Targets, m_Targets.Length + 1);
            m_Targets[m_Targets.Length - 1] = new Target { target = t, weight = weight, radius = radius };
        }

        void LateUpdate()
        {
            Vector3 sum = Vector3.zero;
            float weights = 0f;
            foreach (Target t in m_Targets)
            {
                if (t.target != null && t.target.gameObject.activeInHierarchy)
                {
                    sum += t.target.position * t.weight;
                    weights += t.weight;
                }
            }
            if (weights > 0f)
            {
                transform.position = sum / weights;
            }
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        CinemachineVirtualCamera last;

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
                Vector3 target = live.Follow.position - live.transform.forward
                    * Mathf.Clamp(body.m_CameraDistance, body.m_MinimumDistance, body.m_MaximumDistance);
                Vector3 move = live.transform.InverseTransformDirection(target - live.transform.position);
                if (live == last)
                {
                    move = new Vector3(move.x * Damped(body.m_XDamping), move.y * Damped(body.m_YDamping), move.z * Damped(body.m_ZDamping));
                }
                live.transform.position += live.transform.TransformDirection(move);
            }
            last = live;
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
        }

        /// The part of the way covered this frame: 99% of it in the damping time; all of it without damping.
        static float Damped(float damping) => damping > 0f ? 1f - System.MathF.Exp(-4.6f * Time.deltaTime / damping) : 1f;
    }
}
