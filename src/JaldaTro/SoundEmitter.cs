using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// A heard sound: a trigger sphere of the sound's radius that lasts lifetime seconds.
    /// </summary>
    public class SoundEmitter : MonoBehaviour
    {
        public float lifetime = 5f;

        void Start()
        {
            Destroy(gameObject, lifetime);
        }
    }
}
