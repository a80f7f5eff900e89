/*
 * Plays a footstep sound each time its character's animation raises a step event. Collisions with
 * objects tagged Floor push the floor's physic material name onto a list and take it off on exit.
 * A step uses the newest name still on the list as the key into the footsteps dictionary, and
 * emits the sound at the character's position. With no floor contact a step does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class FootstepsController : SerializedMonoBehaviour
    {
        public CharacterController character;
        /// <summary>
        /// Not read in this class.
        /// </summary>
        public bool emmitWorldSound = true;

        public Dictionary<string, SFXClip> footsteps = new Dictionary<string, SFXClip>();

        /// <summary>
        /// Works as a stack of touched floor materials; duplicates are kept so leaving one of two
        /// floors that share a material still leaves the other entry.
        /// </summary>
        public List<string> floorMaterial;

        private void OnEnable()
        {
            // The event name is built from the character's unique name, so character must be set
            // before enabling. The name must also stay the same until OnDisable, or StopListening
            // uses a different key.
            GenericEvents.StartListening(character.unique_name + "-AnimationStepDone", Footstep);
        }

        private void OnDisable()
        {
            GenericEvents.StopListening(character.unique_name + "-AnimationStepDone", Footstep);
        }

        public void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "Floor")
            {
                // The floor's own BoxCollider is preferred, then the first one in its children.
                BoxCollider boxCollider = collision.gameObject.GetComponent<BoxCollider>();
                if (boxCollider == null)
                {
                    boxCollider = collision.gameObject.GetComponentInChildren<BoxCollider>();
                }
                if (boxCollider == null)
                {
                    return;
                }

                if (boxCollider.material == null)
                {
                    return;
                }
                // Unity adds " (Instance)" to the names of instantiated materials; stripping it
                // makes shared and instanced copies give the same key.
                string materialName = boxCollider.material.name.Replace(" (Instance)", "");
                floorMaterial.Add(materialName);
            }
        }

        public void OnCollisionExit(Collision collision)
        {
            if (collision.gameObject.tag == "Floor")
            {
                // Finds the collider as Enter does, the floor's own or else a child's, so the entry
                // Enter added is the one removed.
                BoxCollider boxCollider = collision.gameObject.GetComponent<BoxCollider>();
                if (boxCollider == null)
                {
                    boxCollider = collision.gameObject.GetComponentInChildren<BoxCollider>();
                }
                if (boxCollider == null || boxCollider.material == null)
                {
                    return;
                }

                string materialName = boxCollider.material.name.Replace(" (Instance)", "");
                // List.Remove takes out only the first matching entry, so one exit undoes one
                // enter.
                floorMaterial.Remove(materialName);
            }
        }

        private void Footstep()
        {
            if (floorMaterial.Count < 1)
                return;
            // The newest entry is the floor touched most recently of those still in contact.
            string key = floorMaterial[floorMaterial.Count - 1];

            if (footsteps.TryGetValue(key, out SFXClip value))
            {
                SoundController.EmmitSound(value, character.transform.position);
            }
            else
            {
                // A material with no clip only logs, so unknown floors are silent.
                Debug.Log("No footstep sound found for key " + key);
            }
        }
    }
}
