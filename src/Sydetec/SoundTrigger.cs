using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// A short-lived trigger sphere (tag "Sound") that Sensors hear; source is the character that
    /// made the noise.
    /// </summary>
    public class SoundTrigger : MonoBehaviour
    {
        public GameObject source;
        public SoundType soundType;

        /// <summary>
        /// The sphere's radius becomes range and the object is destroyed after lifeTime seconds.
        /// </summary>
        public void Setup(float range, GameObject newSource, SoundType newSoundType, float lifeTime)
        {
            source = newSource;
            soundType = newSoundType;
            GetComponent<SphereCollider>().radius = range;
            Destroy(gameObject, lifeTime);
        }
    }
}
