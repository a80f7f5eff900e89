/*
 * Inspector data for an item placed in the scene: an id, a name, a quantity, lastUsed, an ammo
 * name and count, and its MeshRenderer. It has no behaviour.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class WorldItem : MonoBehaviour
    {        
        public int id;
        public string itemName;
        
        public int quantity = 1;
        public float lastUsed = 1000;

        public string itemAmmoName;
        public int ammoQuantity;

        public MeshRenderer mesh;
    }
    
}
