/*
 * Relays moments in a character's animation as GenericEvents named after the owning
 * CharacterController's unique_name, so listeners can wait on them. ZombieAttackState waits on
 * "-AnimationHit" and CharacterUnarmedAttackTaskAction waits on "-AnimationMeleeEnd". The
 * controller is looked up once in Start, and the relay methods do nothing if it was not found.
 */
using UnityEngine;

namespace JaldaTro
{
    public class CharacterAnimator : MonoBehaviour
    {
        private CharacterController character;

        public void Start()
        {
            // GetComponentInParent checks this object itself before its ancestors.
            character = gameObject.GetComponentInParent<CharacterController>();
            if(character == null)
            {
                // Names the parent, or this object when it has none.
                Debug.LogError("Missing character controller for " + (gameObject.transform.parent != null ? gameObject.transform.parent.name : gameObject.name));
            }
        }

        public void FootR()
        {
            if(character == null)
            {
                return;
            }

            GenericEvents.Trigger(character.unique_name + "-AnimationStepDone");
        }

        /// <summary>
        /// Both feet raise the same step event, so listeners cannot tell them apart.
        /// </summary>
        public void FootL()
        {
            if(character == null)
            {
                return;
            }

            GenericEvents.Trigger(character.unique_name + "-AnimationStepDone");
        }

        public void Hit()
        {
            if(character == null)
            {
                return;
            }

            GenericEvents.Trigger(character.unique_name + "-AnimationHit");
        }

        public void Shoot()
        {
        }

        public void MeleeEnd()
        {
            if(character == null)
            {
                return;
            }

            GenericEvents.Trigger(character.unique_name + "-AnimationMeleeEnd");
        }
    }
}
