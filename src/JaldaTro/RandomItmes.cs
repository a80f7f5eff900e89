/*
 * Fills an ItemContainer once, at Start, with random loot. Each RandomItem rolls on its own
 * against its percentage, and a hit adds one stack with a random quantity in its range. Firearms
 * become ItemFirearmRef stacks loaded to full ammo capacity. Other items become plain ItemRef
 * stacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    [System.Serializable]
    public class RandomItem
    {        
        public ItemBase item;
        [Range(0,100)]
        public float probability = 5;        
        /// <summary>
        /// x is the minimum and y the maximum, both inclusive and truncated to ints.
        /// </summary>
        public Vector2 quantity = new Vector2(1,1);
    }
    
    public class RandomItems : MonoBehaviour
    {
        public bool addItems = true;
        public ItemContainer itemContainer;
        
        public List<RandomItem> items = new List<RandomItem>();

        void Start()
        {
            if (itemContainer == null)
            {
                Debug.LogError("Missing item container in RandomItems for " + gameObject.name);
                return;
            }

            if (addItems)
            {
                addItems = false;
                AddRandomItems();
            }            
        }

        void AddRandomItems ()
        {
            foreach (RandomItem item in items)
            {
                // Integer roll from 0 to 99, so a probability of 0 never succeeds and 100 always
                // succeeds.
                if (Random.Range(0, 100) < item.probability)
                {
                    // A probability of 12.5 succeeds on rolls 0 to 12, so it works out as 13
                    // chances in 100.
                    AddItem(item);
                }
            }
        }

        void AddItem (RandomItem item)
        {
            // The int overload excludes its maximum, hence the + 1. A range of (2, 4) gives 2, 3
            // or 4.
            int quantity = Random.Range((int)item.quantity.x, (int)item.quantity.y + 1);

            if (item.item.category == ItemType.firearm)
            {
                // The cast relies on the firearm category always being used with ItemBaseFirearm
                // assets.
                ItemBaseFirearm firearm = (ItemBaseFirearm)item.item;
                ItemBaseAmmo ammoType = firearm.ammoType;
                int ammo = firearm.ammoCapacity;

                ItemFirearmRef itemRef = new ItemFirearmRef(firearm, quantity, ammoType, ammo);
                itemContainer.AddItem(itemRef);
            }
            else
            {
                // ItemSlotUi draws a cooldown only while lastUsed is below cooldownTime, so 10000
                // leaves new items with no cooldown unless cooldownTime is larger.
                ItemRef itemRef = new ItemRef(item.item, quantity, 10000);
                itemContainer.AddItem(itemRef);
            }
        }
    }
    
}
