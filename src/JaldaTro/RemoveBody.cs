/*
 * Clears away a dead character's body. Once Update sees the CharacterController dead, StartTimer
 * runs once, guarded by removing, and disables the puppet master object. After waitTime seconds it
 * strips the character's colliders and starts sinking the body one unit over animTime seconds.
 * When the sink finishes, the character's entire root GameObject is destroyed.
 */
using UnityEngine;

namespace JaldaTro
{
    public class RemoveBody : MonoBehaviour
    {
        public float waitTime = 30f;
        public float animTime = 3f;
        private CharacterController character;
        private bool removing, isAnimating;
        private Vector3 startPosition, endPosition;
        private float counter;

        private void Start()
        {
            // This must be on the same GameObject; without it the component logs an error and does
            // nothing.
            character = GetComponent<CharacterController>();

            if (character == null)
            {
                Debug.LogError($"Could not find a CharacterController component.", gameObject);
            }
        }

        private void Update()
        {
            if (character == null)
            {
                return;
            }

            if (character.IsDead() && !removing)
            {
                StartTimer();
            }

            if (isAnimating)
            {
                Animate();
            }
        }

        private void StartTimer()
        {
            removing = true;
            //Remove the Puppet Master component
            if (character.puppetMaster != null)
                character.puppetMaster.gameObject.SetActive(false);
            //Start a timer to start removing the character out of the map
            StartCoroutine(Timer.Start(waitTime, false, () =>
            {
                startPosition = transform.position;
                endPosition = startPosition;
                // The body sinks straight down by one unit, keeping its x and z.
                endPosition.y -= 1;

                isAnimating = true;
                //Remove all the colliders, so the character does not interact with anything
                character.RemoveColliders();
            }));
        }

        private void Animate()
        {
            counter += Time.deltaTime;
            Vector3 newPos = startPosition;
            // Lerp clamps its t to 1, so the body stops at endPosition. With animTime 3, it is 0.5
            // units lower at 1.5 s.
            newPos.y = Mathf.Lerp(startPosition.y, endPosition.y, counter / animTime);
            transform.position = newPos;

            // Removal happens on the first frame after counter exceeds animTime.
            if (counter > animTime)
            {
                isAnimating = false;
                RemoveCharacter();
            }
        }

        private void RemoveCharacter()
        {
            // The root is destroyed, so the whole hierarchy, this object included, is removed.
            Destroy(character.transform.root.gameObject);
        }
    }
}
