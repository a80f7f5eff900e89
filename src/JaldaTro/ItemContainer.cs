/*
 * Inventory component whose entries are ItemRef objects matched by item title. A stackable item
 * merges its quantity into the first entry with the same title; anything else becomes a new entry.
 * Removal subtracts from the first matching entry or deletes it once its quantity is used up.
 * Every change made through these methods raises ItemContainerEvents.Update, and each frame adds
 * the frame time to every entry's lastUsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class ItemContainer : MonoBehaviour
    {
        public string title = "";
        public List<ItemRef> inventory = new List<ItemRef>();

        public void Start()
        {
            // Example: an unnamed container on an object called "Bandit" becomes "Bandit's Items".
            if (title == "")
                title = gameObject.name + "'s Items";
        }

        /// <summary>
        /// Returns the live list, so callers that edit it directly, such as DropItemsOnDeath, skip
        /// the update event.
        /// </summary>
        public List<ItemRef> ItemList { get { return inventory; } }

        public bool HasItem (string title)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].item.title == title)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Quantities are checked per entry and not summed: two non-stackable entries of 1 make a
        /// request for 2 return false.
        /// </summary>
        public bool HasItem (string title, int quantity)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].item.title == title && inventory[i].quantity >= quantity)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddItem (string title, int quantity)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                // Example: a stackable entry holding 5 plus 3 becomes 8, with no new entry
                // created.
                if (title == inventory[i].item.title && inventory[i].item.stackble == true)
                {
                    inventory[i].quantity += quantity;

                    ItemContainerEvents.Update(this);
                    return;
                }
            }

            // The asset is looked up by title in ItemLibrary.
            ItemRef newItemRef = new ItemRef(ItemLibrary.GetItemByName(title), quantity, 0f);
            inventory.Add(newItemRef);

            ItemContainerEvents.Update(this);
        }

        public void AddItem (ItemRef itemRef)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (itemRef.item.title == inventory[i].item.title && inventory[i].item.stackble == true)
                {
                    inventory[i].quantity += itemRef.quantity;

                    ItemContainerEvents.Update(this);
                    return;
                }
            }

            // The passed ItemRef object itself is stored, so later changes to it show up in this
            // inventory.
            inventory.Add(itemRef);

            ItemContainerEvents.Update(this);
        }

        /// <summary>
        /// A null argument returns without raising the event. Only the first entry with the same
        /// title is changed: removing 2 from 5 leaves 3, while removing 5 or 7 deletes the entry.
        /// </summary>
        public void RemoveItem (ItemRef itemRef)
        {
            if (itemRef == null)
                return;

            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].item.title == itemRef.item.title)
                {
                    if (inventory[i].quantity <= itemRef.quantity)
                    {
                        inventory.RemoveAt(i);
                    }
                    else
                    {
                        inventory[i].quantity -= itemRef.quantity;
                    }
                    ItemContainerEvents.Update(this);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the live entry for the item's title, or null if there is none.
        /// </summary>
        public ItemRef GetItem (ItemBase item)
        {
            ItemRef itemRef = null;

            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].item.title == item.title)
                {
                    itemRef = inventory[i];
                    return itemRef;
                }
            }

            return itemRef;
        }

        /// <summary>
        /// Replaces the first entry with the same title by the passed object, or deletes it when
        /// the passed quantity is 0 or less. If nothing matches, nothing changes and no event is
        /// raised.
        /// </summary>
        public void UpdateItem(ItemRef itemRef)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].item.title == itemRef.item.title)
                {
                    if (itemRef.quantity <= 0)
                    {
                        inventory.Remove(inventory[i]);
                    }
                    else
                    {
                        inventory[i] = itemRef;
                    }
                    ItemContainerEvents.Update(this);

                    return;
                }
            }
        }

        void Update()
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                inventory[i].lastUsed += Time.deltaTime;
            }
        }
    }
}
