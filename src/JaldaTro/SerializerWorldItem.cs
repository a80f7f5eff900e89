/*
 * Saves loose world items into the current scene data on each serialize event. In Start it removes
 * scene-placed items when the scene is revisited, so only items recreated from saved data remain.
 * Firearms held by a character are skipped in both steps.
 */
using UnityEngine;

namespace JaldaTro
{
    public class SerializerWorldItem : MonoBehaviour
    {

        [HideInInspector]
        public bool loadedFromData = false;
        WorldItem worldItem;

        // Start is called before the first frame update
        void Start()
        {
            worldItem = gameObject.GetComponent<WorldItem>();
            if (worldItem == null)
            {
                Debug.LogError("No WorldItem found for SerializeWorldItem in GameObject " + gameObject.name);
            }

            Firearm firearm = gameObject.GetComponent<Firearm>();
            if (firearm != null && firearm.character != null)
            {
                return;
            }

         
            // visited above 1 means a repeat visit; items not marked loadedFromData are destroyed
            // so saved copies are not doubled.
            if (DataManager.instance.currentSceneData.visited > 1 && !loadedFromData)
            {
                Destroy(gameObject);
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


        void Serialize()
        {
     

            Firearm firearm = gameObject.GetComponent<Firearm>();
            if (firearm != null && firearm.character!=null)
            {
                return;
            }

            // Records name, quantity, transform, ammo type and count, and lastUsed from the
            // WorldItem.
            DataWorldItem dataWorldItem
            = new DataWorldItem(worldItem.itemName, worldItem.quantity, transform.position, transform.rotation, worldItem.itemAmmoName, worldItem.ammoQuantity, worldItem.lastUsed);
            DataManager.instance.currentSceneData.worldItemsData.Add(dataWorldItem);
        }
    }
}
