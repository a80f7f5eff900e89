/*
 * Saves a snapshot of this object's CharacterController into the current scene data whenever
 * SerializationEvents.OnSerializeData fires. Serialize copies identity, health, appearance names,
 * transform and inventory into a new CharacterData asset. For dead characters it also records
 * every bone transform so the body's pose can be stored. Start fetches the CharacterController
 * that Serialize reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class SerializerCharacter : MonoBehaviour
    {
        private CharacterController character;

        private void Start()
        {
            character = gameObject.GetComponent<CharacterController>();
            if (character == null)
            {
                Debug.LogError("No CharacterController found for SerializeWorldItem in GameObject " + gameObject.name);
            }
        }

        void OnEnable()
        {
            SerializationEvents.OnSerializeData += Serialize;
        }

        void OnDisable()
        {
            SerializationEvents.OnSerializeData -= Serialize;
        }

        /// <summary>
        /// Saves character data and bones information to the DataManager
        /// </summary>
        void Serialize()
        {
            // A fresh CharacterData is created on each serialize event and appended to
            // characterDataList; its asset name is also set from characterName.
            CharacterData characterData = ScriptableObject.CreateInstance<CharacterData>();
            characterData.characterName = character.characterName;
            characterData.name = character.characterName;
            characterData.id = character.id;
            characterData.race = character.race;
            characterData.faction = character.faction;
            characterData.gender = character.gender;
            characterData.age = character.age;
            characterData.hitpoints = character.damageController.HP;
            characterData.maxHitpoints = character.damageController.maxHP;
            characterData.armor = character.damageController.armor;
            characterData.bodyModel = character.bodyModelName;
            characterData.bodyMaterial = character.bodyMaterialName;
            characterData.headAttachment = character.headAttachmentName;
            characterData.faceAttachment = character.faceAttachmentName;
            // Set true for every snapshot taken here.
            characterData.hasSpawned = true;
            characterData.isDead = character.IsDead();
            characterData.position = character.transform.position;
            characterData.rotation = character.transform.rotation;
            characterData.itemList = character.itemContainer.inventory;

            // Get rotations of skeleton bones
            if (characterData.isDead)
            {
                characterData.bones = GetBones(character);
            }
            else
            {
                // Living characters store an empty list, so bones is not null in any snapshot made
                // here.
                characterData.bones = new List<DataBone>();
            }

            DataManager.instance.currentSceneData.characterDataList.Add(characterData);
        }

        /// <summary>
        /// Get positions from all the Bones in the body
        /// </summary>
        List<DataBone> GetBones(CharacterController character)
        {
            List<DataBone> bonesList = new List<DataBone>();

            Transform[] bones;
            // With a PuppetMaster rig its hierarchy is walked including inactive objects;
            // otherwise only active transforms under this object are taken.
            if (character.puppetMaster != null)
            {
                bones = character.puppetMaster.GetComponentsInChildren<Transform>(true);
            }
            else
            {
                bones = gameObject.GetComponentsInChildren<Transform>();
            }

            for (int i = 0; i < bones.Length; i++)
            {
                // Each entry keeps the object name with its world position and rotation; the list
                // also holds the starting transform itself, since GetComponentsInChildren includes
                // it.
                DataBone dataBone = new DataBone(bones[i].gameObject.name, bones[i].position, bones[i].rotation);
                bonesList.Add(dataBone);
            }

            return bonesList;
        }
    }
}
