/*
 * Keeps the awareness lists of one character: characters that entered the trigger, and positions
 * of sounds made by hostile sources. Trigger enter events add entries, and `OnTriggerExit` removes
 * characters. `Update` also drops characters farther than twice the collider radius, and sounds
 * closer than half of it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    public class Sensor : MonoBehaviour
    {

        public SphereCollider col;
        public List<CharacterController> charactersInRange = new List<CharacterController>();
        public List<Vector3> soundsHeard = new List<Vector3>();
        public CharacterController character;


        // Update is called once per frame
        void Update()
        {
            // Loops backwards so `RemoveAt` does not shift entries not yet visited. For example,
            // with radius 5, characters are kept up to 10 units away, and sounds within 2.5 units
            // are dropped.
            for (int i = charactersInRange.Count - 1; i >= 0; i--)
            {
                if (Vector3.Distance(charactersInRange[i].transform.position, transform.position) > (col.radius * 2.0f))
                {
                    charactersInRange.RemoveAt(i);
                }
            }
            for (int i = soundsHeard.Count - 1; i >= 0; i--)
            {
                if (Vector3.Distance(soundsHeard[i], transform.position) < (col.radius / 2.0f))
                {
                    soundsHeard.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Adds only if that GameObject is not already listed; OnTriggerEnter adds through it too.
        /// </summary>
        public void AddCharacterInRange(CharacterController character)
        {
            for (int i = 0; i < charactersInRange.Count; i++)
            {
                if (charactersInRange[i].gameObject == character.gameObject)
                {
                    return;
                }
            }
            charactersInRange.Add(character);
        }




        void OnTriggerEnter(Collider other)
        {
            if (other.transform.gameObject.tag == "Character")
            {
                CharacterController c = other.transform.GetComponent<CharacterController>();
                if (c != null)
                {
                    AddCharacterInRange(c);
                }
            }
            else if (other.transform.gameObject.tag == "Sound")
            {
                SoundTrigger sound = other.transform.gameObject.GetComponent<SoundTrigger>();
                // Sounds whose source is this sensor's own parent are ignored. The source must
                // have a `CharacterController`, whose faction is tested against the owning
                // character's faction.
                if (sound != null && sound.source != transform.parent.gameObject)
                {
                    CharacterController c = sound.source.GetComponent<CharacterController>();
                    if (GameManager.instance.factionManager.IsEnemy(character.faction, c.faction))
                    {
                        soundsHeard.Add(other.transform.position);
                    }
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.transform.gameObject.tag == "Character")
            {
                CharacterController c = other.transform.GetComponent<CharacterController>();
                if (c != null)
                {
                    // Removes the first matching entry. `Update` separately drops any character
                    // beyond twice the radius.
                    charactersInRange.Remove(c);
                }
            }
        }
    }
}
