/*
 * A reusable asset that rolls a fresh CharacterData. Stats and race, faction and gender are copied
 * as set. Age, body model and material index, and the head and face attachments are picked at
 * random. A random firearm with spare ammo, a random melee weapon and independently rolled extra
 * items can be added. All rolls use UnityEngine.Random, so results follow its global state.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "RandomCharacter", menuName = "JaldaTro/RandomCharacter", order = 7)]
    public class CharacterRandom : SerializedScriptableObject
    {
        /// <summary>
        /// Range only limits the inspector slider; nothing here checks that minAge is not above
        /// maxAge.
        /// </summary>
        [Range(18, 85)]
        public int minAge = 24;
        [Range(18, 85)]
        public int maxAge = 38;

        public Race race;
        public Faction faction;
        public Gender gender;

        public int hitpoints;
        public int maxHitpoints;
        public int armor;

        public List<ModelData> bodyModelList;
        public List<GameObject> headAttachmentPrefabList;
        public List<GameObject> faceAttachmentPrefabList;
        public List<ItemBaseFirearm> randomFirearm;
        public List<ItemBaseHandWeapon> randomMeleeWeapon;
        /// <summary>
        /// Read as an inclusive whole-number range of spare magazines; fractional parts are dropped
        /// by the int casts.
        /// </summary>
        public Vector2 extraClips = new Vector2(1, 2);

        public List<RandomItem> randomItems = new List<RandomItem>();

        /// <summary>
        /// With the default empty id a 12-character random id is made; passing a fixed id, as
        /// SpawnerSingle does, keeps the generated id the same across runs.
        /// </summary>
        public CharacterData Generate(string id = "")
        {
            CharacterData output = CreateInstance<CharacterData>();
            if (id == "")
                id = Utilities.Tools.RandomString(12);

            output.characterName = "";
            output.id = id;
            output.race = race;
            output.faction = faction;
            output.gender = gender;
            // The int overload of Random.Range excludes its maximum, so adding 1 makes maxAge
            // reachable: the defaults give 24 to 38.
            output.age = Random.Range(minAge, maxAge+1);
            output.hitpoints = hitpoints;
            output.maxHitpoints = maxHitpoints;
            output.armor = armor;

            // Model data
            output.bodyModelData = bodyModelList[Random.Range(0, bodyModelList.Count)];
            output.bodyMaterialNumber = Random.Range(0, output.bodyModelData.materials.Count);

            if (headAttachmentPrefabList.Count > 0)
            {
                // A null list entry leaves the prefab field unset, so it works as a chance of no
                // attachment.
                GameObject attachment = headAttachmentPrefabList[Random.Range(0, headAttachmentPrefabList.Count)];
                if (attachment != null)
                    output.headAttachmentPrefab = attachment;
            }

            if (faceAttachmentPrefabList.Count > 0)
            {
                GameObject attachment = faceAttachmentPrefabList[Random.Range(0, faceAttachmentPrefabList.Count)];
                if (attachment != null)
                    output.faceAttachmentPrefab = attachment;
            }

            if (randomFirearm.Count > 0)
            {
                ItemBaseFirearm firearm = randomFirearm[Random.Range(0, randomFirearm.Count)];
                
                // One weapon, quantity 1, with ammo type and capacity from the weapon and the last
                // two arguments 0.
                ItemFirearmRef item = new ItemFirearmRef(firearm, 1, firearm.ammoType, firearm.ammoCapacity, 0, 0);
                output.itemList.Add(item);

                // Add ammo: extraClips.x to extraClips.y clips, both inclusive
                var ammoQuantity = firearm.ammoCapacity * Random.Range((int)extraClips.x, (int)extraClips.y + 1);
                ItemRef ammo = new ItemRef(firearm.ammoType, ammoQuantity, 0f);
                output.itemList.Add(ammo);
            }


            if (randomMeleeWeapon.Count > 0)
            {
                ItemRef item = new ItemRef(randomMeleeWeapon[Random.Range(0, randomMeleeWeapon.Count)], 1, 0f);
                output.itemList.Add(item);
            }



            if (randomItems.Count > 0)
            {
                for (int i = 0; i < randomItems.Count; i++)
                {
                    // Each entry is rolled on its own, so any number of them can be added.
                    RandomItem currenRandomItem = randomItems[i];
                    // The roll runs 0 to 99. Probability 0 never passes, and 100 always passes.
                    int rand = Random.Range(0, 100);
                    if (rand < currenRandomItem.probability)
                    {
                        // Inclusive quantity roll: a quantity of (2, 5) yields 2, 3, 4 or 5.
                        var actualQuantity = Random.Range((int)currenRandomItem.quantity.x, (int)currenRandomItem.quantity.y + 1);
                        // Firearm items are wrapped with their ammo data and skip the plain
                        // ItemRef path through continue.
                        if(currenRandomItem.item.category == ItemType.firearm)
                        {
                            ItemBaseFirearm firearm = (ItemBaseFirearm)currenRandomItem.item;
                            ItemBaseAmmo ammoType = firearm.ammoType;
                            int capacity = firearm.ammoCapacity;
                            ItemFirearmRef item = new ItemFirearmRef(firearm, actualQuantity, ammoType, capacity, 0, 0);
                            output.itemList.Add(item);
                            continue;
                        }
                        
                        // Default
                        ItemRef generatedItem = new ItemRef(currenRandomItem.item, actualQuantity, 10000f);
                        output.itemList.Add(generatedItem);
                    }
                }
            }
            return output;
        }
    }
}
