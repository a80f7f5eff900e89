/*
 * Builds a live character from a CharacterData record. It instantiates the template prefab and
 * looks up the body model and material by name in this component's lists. It then hands them to
 * the prefab's SkinRigger, parents optional head and face prefabs, copies identity and stats, and
 * fills the item container. A dead record gets its saved pose restored. The static lookups read
 * the singleton's lists, so a CharacterGenerator must have run Awake before any of them is called.
 * Two helpers also reorder a skinned mesh's bones, one by name under a root and one by sorted
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JaldaTro
{
    public class CharacterGenerator : MonoBehaviour
    {
        /// <summary>
        /// Singleton set by the first Awake; any later CharacterGenerator destroys its whole
        /// GameObject, so the first one's lists are the only ones used.
        /// </summary>
        public static CharacterGenerator instance;
        public GameObject characterTemplatePrefab;

        /// <summary>
        /// Searched by asset name in FindModel; with duplicate names the earliest entry wins.
        /// </summary>
        public List<ModelData> modelList;
        public List<GameObject> attachmentList;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// Writes the spawn flag, position and rotation into the passed CharacterData itself, so
        /// the caller's record is changed before the main overload reads it.
        /// </summary>
        public static CharacterController Create(CharacterData data, Vector3 position, Quaternion rotation)
        {
            data.hasSpawned = true;
            data.position = position;
            data.rotation = rotation;
            return Create(data);
        }

        /// <summary>
        /// Needs instance to be set, so it must run after this component's Awake. A missing model
        /// is logged, the half-built character is destroyed and null is returned.
        /// </summary>
        public static CharacterController Create(CharacterData data)
        {
            // Spawned at the pose stored in the data, which the other overload has just filled in.
            GameObject characterObject = Instantiate(instance.characterTemplatePrefab, data.position, data.rotation);
            characterObject.name = "Character_" + data.characterName;

            // Get character component and modeldata
            CharacterController character = characterObject.GetComponentInChildren<CharacterController>();
            // Exact, case-sensitive name match; an unknown name takes the error path below.
            ModelData modelData = FindModel(data.bodyModel);
            if (modelData == null)
            {
                Debug.LogError("No modelData found with name " + data.bodyModel, data);
                Destroy(characterObject);
                return null;
            }
            // Returns null when no material in the model has that name; the null is passed on to
            // Setup unchanged.
            Material modelMaterial = GetMaterialInModelData(modelData, data.bodyMaterial);

            SkinRigger skinRigger = characterObject.GetComponentInChildren<SkinRigger>();
            if (skinRigger == null)
                Debug.LogError("Missing SkinRigger component", characterObject);
            // Must come before the attachments, because Setup is what assigns character.head, the
            // parent both attachment prefabs are placed under.
            skinRigger.Setup(modelData, modelMaterial);

            // Attach head and face attachments if they're present
            if (data.headAttachment != "")
            {
                // An unknown attachment name yields null and is skipped without a log.
                GameObject headAttachment = FindAttachment(data.headAttachment);
                if (headAttachment != null)
                    GameObject.Instantiate(headAttachment, character.head.transform);
            }
            if (data.faceAttachment != "")
            {
                GameObject faceAttachment = FindAttachment(data.faceAttachment);
                if (faceAttachment != null)
                    GameObject.Instantiate(faceAttachment, character.head.transform);
            }

            // Copies identity, stats and the names used to build the body, so the character keeps
            // the same lookup names the data held.
            character.characterName = data.name;
            character.id = data.id;
            character.faction = data.faction;
            character.race = data.race;
            character.gender = data.gender;
            character.age = data.age;
            character.bodyModelName = data.bodyModel;
            character.bodyMaterialName = data.bodyMaterial;
            character.headAttachmentName = data.headAttachment;
            character.faceAttachmentName = data.faceAttachment;
            character.damageController.SetHP(data.hitpoints);
            character.damageController.SetMaxHP(data.maxHitpoints);
            character.damageController.SetArmor(data.armor);

            // Add items to container
            ItemContainer container = character.GetComponent<ItemContainer>();
            // Firearms must end up as ItemFirearmRef. An entry that already is one is added as is,
            // keeping its own ammo fields. A plain firearm entry is rebuilt below.
            for (int i = 0; i < data.itemList.Count; i++)
            {
                if (data.itemList[i].item.category == ItemType.firearm)
                {
                    if (data.itemList[i] is ItemFirearmRef)
                    {
                        container.AddItem(data.itemList[i] as ItemFirearmRef);
                    }
                    else
                    {
                        // The cast relies on every item in the firearm category being an
                        // ItemBaseFirearm. The rebuilt ref keeps the entry's quantity and takes
                        // ammo type and capacity from the weapon, with the last two arguments
                        // passed as 0.
                        ItemBaseFirearm firearm = (ItemBaseFirearm)data.itemList[i].item;
                        ItemBaseAmmo ammoType = firearm.ammoType;
                        int capacity = firearm.ammoCapacity;
                        ItemFirearmRef itemFirearmRef = new ItemFirearmRef(firearm, data.itemList[i].quantity, ammoType, capacity, 0, 0);
                        container.AddItem(itemFirearmRef);
                    }

                }
                else
                {
                    container.AddItem(data.itemList[i]);
                }
            }

            // Set up senses
            character.visionSensor.enabled = data.vision;
            character.hearingSensor.enabled = data.hearing;

            // Die runs first, then SetBones, which turns off the animator and destroys the puppet
            // master before writing the saved pose.
            if (data.isDead)
            {
                character.Die();
                SetBones(data.bones, character);
            }

            // Set dialogue tree
            character.GetComponent<NodeCanvas.Framework.Blackboard>().SetVariableValue("dialogueTree", data.dialogueTree);

            // Null is returned only on the missing-model path above.
            return character;
        }

        /// <summary>
        /// Returns model references which corresponds to the given title, if there exists one. Otherwise, it returns null.
        /// </summary>
        /// <param name="title">The name of the model as string</param>
        /// <returns>The actual model reference</returns>
        public static ModelData FindModel(string title)
        {
            // Linear scan; returns the first model whose name equals title.
            for (int i = 0; i < instance.modelList.Count; i++)
            {
                if (instance.modelList[i].name == title)
                    return instance.modelList[i];
            }
            return null;
        }

        /// <summary>
        /// Same first-match rule over the model's materials; null when none matches.
        /// </summary>
        public static Material GetMaterialInModelData(ModelData modelData, string materialName)
        {
            for (int i = 0; i < modelData.materials.Count; i++)
            {
                if (modelData.materials[i].name == materialName)
                {
                    return modelData.materials[i];
                }
            }
            return null;
        }

        public static GameObject FindAttachment(string title)
        {
            for (int i = 0; i < instance.attachmentList.Count; i++)
            {
                if (instance.attachmentList[i].name == title)
                    return instance.attachmentList[i];
            }
            return null;
        }

        /// <summary>
        /// Restores a saved pose by matching each saved bone to transforms with the same GameObject
        /// name anywhere under the character's root and writing world position and rotation. The
        /// animator is disabled and the puppet master destroyed first so nothing overwrites the
        /// pose later. Every same-named transform is set and counted, so with 30 saved bones of
        /// which 28 match once the log reads 28/30, and duplicate names can push the count past the
        /// total.
        /// </summary>
        public static void SetBones(List<DataBone> bones, CharacterController character)
        {
            int boneCount = 0;

            // Disable animator and puppet master
            character.animator.enabled = false;
            Destroy(character.puppetMaster.gameObject);

            // Searched from transform.root, so it covers everything under the top-level object,
            // not just the character's own subtree.
            var allTransforms = character.transform.root.GetComponentsInChildren<Transform>();

            for (int i = 0; i < bones.Count; i++)
            {
                for (int j = 0; j < allTransforms.Length; j++)
                {
                    if (bones[i].name == allTransforms[j].gameObject.name)
                    {
                        allTransforms[j].position = bones[i].position;
                        allTransforms[j].rotation = bones[i].rotation;
                        boneCount++;
                    }
                }
            }

            Debug.Log($"Set up {boneCount}/{bones.Count} bones for {character.unique_name}");
        }

        /// <summary>
        /// Keeps the renderer's bone order but points each slot at the same-named transform found
        /// under rootBone. For example, if slot 2 holds a bone named Spine_01 it is replaced by the
        /// Spine_01 under rootBone. A slot with no match becomes null.
        /// </summary>
        public static void UpdateBoneOrder(SkinnedMeshRenderer meshRenderer)
        {
            var rootBones = meshRenderer.rootBone.GetComponentsInChildren<Transform>();
            Transform[] bones = new Transform[meshRenderer.bones.Length];

            for (int boneOrder = 0; boneOrder < meshRenderer.bones.Length; boneOrder++)
            {
                bones[boneOrder] = System.Array.Find(rootBones, (t => t.name == meshRenderer.bones[boneOrder].name));
            }

            meshRenderer.bones = bones;
        }

        /// <summary>
        /// Sorts the renderer's bones by name and rewrites the shared mesh's weights and bindposes
        /// to match. Example: bones C, A, B sort to A, B, C, giving the map 0→2, 1→0, 2→1, so a
        /// weight on index 0 moves to 2. The shared mesh is edited, so every renderer using it sees
        /// the new indices.
        /// </summary>
        public static void UpdateBoneOrder2(SkinnedMeshRenderer rend)
        {
            // Copy the original bones array and sort it by bone name.
            var sortedBonesList = (from b in rend.bones select b).ToList();
            sortedBonesList.Sort(CompareTransform);

            // Create a mapping from original index to the new index.
            Dictionary<int, int> boneMap = new Dictionary<int, int>();
            for (int i = 0; i < rend.bones.Length; i++)
            {
                // IndexOf matches by reference, so a transform listed twice maps both old indices
                // to its first sorted position.
                boneMap[i] = sortedBonesList.IndexOf(rend.bones[i]);
            }

            // Remap the current bone weights indices to match the new bone order.
            BoneWeight[] weights = rend.sharedMesh.boneWeights;
            // Unity's boneWeights getter returns a copy, so these edits take effect only when the
            // array is assigned back to the mesh at the end.
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i].boneIndex0 = boneMap[weights[i].boneIndex0];
                weights[i].boneIndex1 = boneMap[weights[i].boneIndex1];
                weights[i].boneIndex2 = boneMap[weights[i].boneIndex2];
                weights[i].boneIndex3 = boneMap[weights[i].boneIndex3];
            }

            // Sort the bindposes so that they match the new bone indices.
            // Any bindposes that aren't used will be set to the identity matrix.
            Matrix4x4[] bindposes = new Matrix4x4[rend.sharedMesh.bindposes.Length];
            for (int i = 0; i < bindposes.Length; i++)
            {
                // Bindpose i moves to the bone's new index, so it stays paired with the same
                // transform.
                int index = boneMap[i];


                // Keeps the write inside both the new and the source arrays.
                if (bindposes.Length > index && rend.sharedMesh.bindposes.Length > i)
                    bindposes[index] = rend.sharedMesh.bindposes[i];
            }

            // Update the renderer and mesh accordingly.
            rend.bones = sortedBonesList.ToArray();
            rend.sharedMesh.boneWeights = weights;
            rend.sharedMesh.bindposes = bindposes;
        }

        /// <summary>
        /// string.CompareTo is culture-sensitive, so the sorted order follows the current culture's
        /// rules for names.
        /// </summary>
        private static int CompareTransform(Transform A, Transform B)
        {
            return A.name.CompareTo(B.name);
        }
    }
}
