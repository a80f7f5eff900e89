/*
 * Deals contact damage from a trigger collider while this component is enabled. When a collider
 * enters, the emitter finds the character through the root WorldObject and calls its
 * DamageController, skipping its own character and the current target. Update clears the current
 * target attackTime seconds after it is set, which allows that character to be hit again. A hit
 * sound from the group plays for any entering collider that has a physic material, whether or not
 * a character was hit.
 */
using UnityEngine;

namespace JaldaTro
{
    public class DamageEmitter : MonoBehaviour
    {
        public string title = "Damager";
        public int damage = 1, armorPiercing;
        public float attackTime = 0.8f;
        public CharacterController character;
        public SFXGroup hitSFXGroup;
        /// <summary>
        /// The first character hit in the current attack window; it blocks repeat hits until
        /// attackTime elapses.
        /// </summary>
        private CharacterController damagingTarget;
        private float counter = 0;

        private void Update()
        {
            if (damagingTarget != null)
            {
                counter += Time.deltaTime;
                if (counter > attackTime)
                {
                    counter = 0;
                    damagingTarget = null;
                }
            }
        }

        public void OnTriggerEnter(Collider collider)
        {
            if (!enabled)
            {
                return;
            }

            Vector3 spawnPoint = new Vector3();
            // The nearest point on the entering collider to the emitter's position; used for the
            // damage point and for the sound.
            spawnPoint = collider.ClosestPoint(transform.position);

            WorldObject worldObject = collider.gameObject.transform.root.GetComponent<WorldObject>();
            if (worldObject != null)
            {
                CharacterController target = worldObject.character;
                if (target != null)
                {
                    //Do not attack the owner or the current target again
                    if (target == character || target == damagingTarget)
                    {
                        return;
                    }

                    // Only the first target is recorded. A second character entering within the
                    // window is damaged but not recorded, so it can be hit again on re-entry.
                    if (damagingTarget == null)
                    {
                        damagingTarget = target;
                    }

                    if (target.damageController != null)
                    {
                        target.damageController.Damage(this, spawnPoint);
                    }
                }
            }

            if (collider.material != null)
            {
                hitSFXGroup.Play(collider.material, spawnPoint);
            }
        }
    }
}
