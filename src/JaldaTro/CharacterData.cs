/*
 * Stores a character's definition and saved state as an asset that can be created from the editor:
 * identity, stats, dialogue, appearance, carried items, spawn flag, transform and bone data. The
 * four appearance strings resolve in the same order: a name set explicitly wins, otherwise the
 * name of the referenced model or prefab is used, otherwise an empty string. Setting a name
 * therefore overrides the inspector reference. Test logs the resolved names so an asset's setup
 * can be checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using NodeCanvas.DialogueTrees;
using SensorToolkit;
using JaldaTro.Utilities;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Character", menuName = "JaldaTro/Character", order = 5)]
    public class CharacterData : SerializedScriptableObject
    {
        public string characterName;
        public string id;
        public Race race;
        public Faction faction;
        public Gender gender;
        /// <summary>
        /// Range attributes only limit the inspector slider; code can still assign any int.
        /// </summary>
        [Range(18f, 85f)]
        public int age;
        public int hitpoints;
        public int maxHitpoints;
        public int armor;
        public DialogueTree dialogueTree;

        //MODELS
        public ModelData bodyModelData;
        [Range(0, 3)]
        public int bodyMaterialNumber;
        public GameObject headAttachmentPrefab;
        public GameObject faceAttachmentPrefab;
        /// <summary>
        /// An empty string marks a name as not set in each backing field below, so assigning ""
        /// returns the property to its reference-derived value.
        /// </summary>
        private string _bodyModel = "";
        private string _bodyMaterial = "";
        private string _headAttachment = "";
        private string _faceAttachment = "";


        public List<ItemRef> itemList = new List<ItemRef>();
        public bool hasSpawned = false;
        
        public Vector3 position;
        public Quaternion rotation;
        public bool isDead;

        public bool hearing = true;

        public bool vision = true;

        public List<DataBone> bones = new List<DataBone>();

        public void RandomizeId()
        {
            this.id = Tools.RandomString(12);
        }

        public string bodyModel
        {
            get 
            {
                if(_bodyModel != "")
                {
                    return _bodyModel;
                }
                else if(bodyModelData != null)
                {
                    return bodyModelData.name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                _bodyModel = value;
            }
        }

        public string bodyMaterial
        {
            get 
            {
                if(_bodyMaterial != "")
                {
                    return _bodyMaterial;
                }
                else if(bodyModelData != null)
                {
                    // For example, bodyMaterialNumber 2 reads the name of the third material.
                    return bodyModelData.materials[bodyMaterialNumber].name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                _bodyMaterial = value;
            }
        }

        public string headAttachment
        {
            get 
            {
                if(_headAttachment != "")
                {
                    return _headAttachment;
                }
                else if(headAttachmentPrefab != null)
                {
                    return headAttachmentPrefab.name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                _headAttachment = value;
            }
        }

        public string faceAttachment
        {
            get 
            {
                if(_faceAttachment != "")
                {
                    return _faceAttachment;
                }
                else if(faceAttachmentPrefab != null)
                {
                    return faceAttachmentPrefab.name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                _faceAttachment = value;
            }
        }

        public void Test()
        {
            if(bodyModelData == null)
            {
                // Passing this asset as the context lets the console entry select it in the
                // editor.
                Debug.LogError("No bodyModelData found in " + name.ToString(), this);
            }
            else
            {
                Debug.Log(bodyModel + " / " + bodyMaterial, this);
            }

            if(headAttachment != "")
            {
                // The prefab is the log context; when the name comes only from the override, the
                // prefab may be null and the entry selects nothing.
                Debug.Log(headAttachment, headAttachmentPrefab);
            }

            if(faceAttachment != "")
            {
                Debug.Log(faceAttachment, faceAttachmentPrefab);
            }
        }
    }
}
