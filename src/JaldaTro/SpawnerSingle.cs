/*
 * On Start spawns one character at this object's position and rotation. The fixed CharacterData is
 * used if set, otherwise CharacterRandom generates one from this spawner's id. The character is
 * skipped when its name plus "_" plus id is already registered with CharacterManager. If a
 * waypoint is set, it is written to the new character's blackboard.
 */
using UnityEngine;

namespace JaldaTro
{
    public class SpawnerSingle : MonoBehaviour
    {
        public CharacterData characterData;
        public CharacterRandom characterRandom;

        public string id;
        public Transform waypoint;

        public void RandomizeId()
        {
            
            // Same 12-character length CharacterRandom uses for generated ids.
            id = global::JaldaTro.Utilities.Tools.RandomString(12);
            
        }

        void Start()
        {
            CharacterController character = null;
            // A fixed CharacterData takes priority over the random template.
            if(characterData != null)
            {
                if (CharacterManager.nameIsRegistered(characterData.name + "_" + characterData.id))
                {
                    Debug.Log(characterData.name + "_" + characterData.id + " has already been created.");
                    return;
                }

                character = CharacterGenerator.Create(characterData, transform.position, transform.rotation);
            }
            else if (characterRandom != null)
            {
                // Passing this spawner's id keeps the generated id stable; an empty id gets a
                // fresh random one every time.
                CharacterData generatedData = characterRandom.Generate(id);
                if (CharacterManager.nameIsRegistered(generatedData.name + "_" + generatedData.id))
                {
                    Debug.Log(generatedData.name + "_" + generatedData.id + " has already been created.");
                    return;
                }
                character = CharacterGenerator.Create(generatedData, transform.position, transform.rotation);
            }

            // Create returns null when the body model is missing, and nothing is spawned when
            // neither data source is set.
            if(character != null && waypoint != null)
            {
                character.GetComponent<NodeCanvas.Framework.Blackboard>().SetVariableValue("currentWaypoint", waypoint);
            }
        }
    }
}
