using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Saves a loose item lying in the scene, and removes authored copies when a scene is visited
    /// again.
    /// </summary>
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

            // A firearm that a character is holding is saved with that character's inventory, so
            // it is left out here.
            Firearm firearm = gameObject.GetComponent<Firearm>();
            if (firearm != null && firearm.character != null)
            {
                return;
            }

         
            // From the second visit on, items come from the saved data; any copy placed in the
            // scene and not spawned from data is destroyed so the item does not appear twice.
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
     

            // Checked again at save time because the weapon may have been picked up since Start.
            Firearm firearm = gameObject.GetComponent<Firearm>();
            if (firearm != null && firearm.character!=null)
            {
                return;
            }

            string _itemName = worldItem.itemName;
            int _quantity = worldItem.quantity;
            string _ammoName = worldItem.itemAmmoName;
            int _ammoCount = worldItem.ammoQuantity;
            float _lastUsed = worldItem.lastUsed;
            Vector3 _position = transform.position;
            Quaternion _rotation = transform.rotation;

            DataWorldItem _dataWorldItem
            = new DataWorldItem(_itemName, _quantity, _position, _rotation,_ammoName,_ammoCount,_lastUsed);
            DataManager.instance.currentSceneData.worldItemsData.Add(_dataWorldItem);
        }
    }
}
