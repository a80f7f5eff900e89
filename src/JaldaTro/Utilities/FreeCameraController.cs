using Cinemachine;
using UnityEngine;

namespace JaldaTro.Utilities
{
    /// <summary>
    /// A camera rig for screen recordings: its virtual camera follows this object, which the
    /// movement axes fly over the level in unscaled time.
    /// </summary>
    public class FreeCameraController : MonoBehaviour
    {
        public CinemachineVirtualCamera virtualCamera;
        public float speed = 20f;

        /// <summary>
        /// Starts where the player camera looks, with its rotation.
        /// </summary>
        public void Setup(CinemachineVirtualCamera playerCam)
        {
            gameObject.SetActive(true);
            transform.position = playerCam.Follow != null ? playerCam.Follow.position : playerCam.transform.position;
            virtualCamera.transform.rotation = playerCam.transform.rotation;
            virtualCamera.Follow = transform;
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            Vector3 forward = virtualCamera.transform.forward;
            forward.y = 0;
            Vector3 right = virtualCamera.transform.right;
            right.y = 0;
            Vector3 move = right.normalized * Input.GetAxis("Horizontal") + forward.normalized * Input.GetAxis("Vertical");
            transform.position += move * speed * Time.unscaledDeltaTime;
        }
    }
}
