/*
 * Plain record that DataManager turns back into a WorldItem when a scene is entered again: each
 * field is copied onto a WorldItem field, ammoName and ammoCount going to itemAmmoName and
 * ammoQuantity.
 */
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Saved state of a loose item lying in a scene.
    /// </summary>
    [System.Serializable]
    public class DataWorldItem
    {
        public string itemName;
        public int quantity;
        public Vector3 position;
        public Quaternion rotation;
        public string ammoName;
        public int ammoCount;
        public float lastUsed;

        public DataWorldItem(string itemName, int quantity, Vector3 position, Quaternion rotation, string ammoName, int ammoCount, float lastUsed)
        {
            this.itemName = itemName;
            this.quantity = quantity;
            this.position = position;
            this.rotation = rotation;
            this.ammoName = ammoName;
            this.ammoCount = ammoCount;
            this.lastUsed = lastUsed;
        }
    }
}
