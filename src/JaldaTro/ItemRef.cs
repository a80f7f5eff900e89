/*
 * Serializable stack records kept in item containers. An ItemRef pairs an item definition with a
 * quantity and a lastUsed value. ItemFirearmRef adds the loaded ammo type, the round count and an
 * accuracy modifier.
 */
using UnityEngine;

namespace JaldaTro
{
    [System.Serializable]
    public class ItemRef
    {
        public ItemBase item;
        public int quantity = 1;
        /// <summary>
        /// ItemSlotUi compares this with an instant-effect item's cooldownTime. At or above that
        /// time, no cooldown curtain is drawn.
        /// </summary>
        public float lastUsed;
        public ItemRef (ItemBase item, int quantity, float lastUsed = 0)
        {
            this.item           = item;
            this.quantity       = quantity;
            this.lastUsed        = lastUsed;                        
        }
    }
    [System.Serializable]
    public class ItemFirearmRef : ItemRef
    {
        public ItemBaseAmmo ammoType;
        public int ammo;

        public float accuracyModifier;
        public ItemFirearmRef(ItemBase item, int quantity, ItemBaseAmmo ammoType, int ammo, float accuracyModifier = 0, float lastUsed = 0) : base(item, quantity, lastUsed)
        {
            this.ammoType = ammoType;
            this.ammo = ammo;
            this.accuracyModifier = accuracyModifier;
        }
    }
}
