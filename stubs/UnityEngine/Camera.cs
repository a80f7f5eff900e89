// Stand-in for UnityEngine: Camera, projecting with its transform (looking along +z) and its vertical field of view over
// Screen.width x Screen.height.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// Always the whole screen; Unity's value follows the camera's viewport rect or target
        /// texture.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Read-only and always the screen's ratio; in Unity a script can set aspect.
        /// </summary>
        public float aspect => (float)pixelWidth / pixelHeight;

        /// The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy)
                    {
                        list.Add(c);
                    }
                }
                return list.ToArray();
            }
        }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        Vector2 Half
        {
            get
            {
                float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(h * aspect, h);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = Half;
            float k = orthographic ? 1f : l.z;
            return new Vector3(l.x / (k * h.x) * 0.5f + 0.5f, l.y / (k * h.y) * 0.5f + 0.5f, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// position.z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 h = Half;
            float k = orthographic ? 1f : position.z;
            Vector3 l = new Vector3((position.x * 2f - 1f) * h.x * k, (position.y * 2f - 1f) * h.y * k, position.z);
            return transform.position + transform.rotation * l;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
            => ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
    }
}
