using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// Flies forward each physics step (needs a Rigidbody and the tag "Bullet"); a character it
    /// hits takes damage. Ends on its first hit or after lifeTime seconds.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        public int damage;
        public float speed = 30f;
        public float lifeTime = 2f;
        private Rigidbody rb;

        void Start()
        {
            rb = GetComponent<Rigidbody>();
            Destroy(gameObject, lifeTime);
        }

        void FixedUpdate()
        {
            rb.position += transform.forward * speed * Time.fixedDeltaTime;
        }

        void OnCollisionEnter(Collision collision)
        {
            Destroy(gameObject);
        }
    }
}
