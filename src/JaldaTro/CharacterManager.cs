/*
 * Keeps a scene-wide registry of live characters, of every unique name ever registered and of
 * spawner ids. Characters arrive through RegisterEvents.OnRegisterCharacter while the manager is
 * enabled, and Update drops destroyed ones each frame. The static helpers all go through the
 * singleton, so they need an instance that has run Awake. Reset clears all three lists without
 * touching the characters themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class CharacterManager : MonoBehaviour
    {

        public static CharacterManager instance;
        /// <summary>
        /// Can briefly hold destroyed characters until the next Update prunes them.
        /// </summary>
        public List<CharacterController> sceneCharacters = new List<CharacterController>();
        /// <summary>
        /// Names stay here after a character is gone; SpawnerSingle checks this list so it does not
        /// create the same character twice.
        /// </summary>
        public List<string> worldCharacterNames = new List<string>();
        public List<string> spawnerIds = new List<string>();

        private void OnEnable()
        {
            // Subscribing only while enabled means a disabled manager gets no registrations and
            // the static event keeps no reference to it.
            RegisterEvents.OnRegisterCharacter += RegisterCharacter;
        }

        private void OnDisable()
        {
            RegisterEvents.OnRegisterCharacter -= RegisterCharacter;
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
                Destroy(gameObject);
        }

        void Update()
        {
            // Unity's == null is true for destroyed objects. After RemoveAt the next element
            // shifts into slot i, so i is stepped back to check it too: removing index 3 of 5
            // moves the old index 4 to 3.
            for (int i = 0; i < sceneCharacters.Count; i++)
            {
                if (sceneCharacters[i] == null)
                {
                    sceneCharacters.RemoveAt(i);
                    i--;
                }
            }
        }



        private void RegisterCharacter(CharacterController character)
        {
            // Always added to the live list, while the name list below only gains names not seen
            // before.
            sceneCharacters.Add(character);

            if (nameIsRegistered(character.unique_name))
            {
                return;
            }
            else
            {
                worldCharacterNames.Add(character.unique_name);
            }
        }

        public static void RegisterSpawner(string id)
        {
            // Duplicate ids are not filtered.
            instance.spawnerIds.Add(id);
        }

        public static bool nameIsRegistered(string characterName)
        {
            // Linear, exact string comparison.
            for (int i = 0; i < instance.worldCharacterNames.Count; i++)
            {
                if (instance.worldCharacterNames[i] == characterName)
                    return true;
            }
            return false;
        }

        public static bool spawnerIsRegistered(string id)
        {
            for (int i = 0; i < instance.spawnerIds.Count; i++)
            {
                if (instance.spawnerIds[i] == id)
                    return true;
            }
            return false;
        }

        public static void Reset()
        {
            // Only forgets the entries; existing characters stay in the scene.
            instance.sceneCharacters.Clear();
            instance.worldCharacterNames.Clear();
            instance.spawnerIds.Clear();
        }

        public static CharacterController GetCharacter(string name)
        {
            // Returns the first live entry with that unique name, or null.
            for (int i = 0; i < instance.sceneCharacters.Count; i++)
            {
                if (instance.sceneCharacters[i].unique_name == name)
                    return instance.sceneCharacters[i];
            }
            return null;
        }
    }
}
