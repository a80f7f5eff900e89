/*
 * Keeps a placed item in step with its saved record in the DataManager. Once GameManager exists,
 * Start looks up the id. If there is a record for this scene, it sets the item's transform, name
 * and quantity and is registered again as loaded. A record for somewhere else destroys the item,
 * and no record at all registers it fresh. On destroy, the current state is written back as not
 * loaded unless belongsElsewhere is set.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class WorldItem : MonoBehaviour
    {
        public int id;
        public string itemName;

        public int quantity = 1;

        // Set when the saved record places this item in another scene, or in no scene once a
        // character picked it up; its destroy then leaves that record as it is.
        internal bool belongsElsewhere;

        // A game scene loaded alongside a level opened directly arrives a frame later.
        IEnumerator Start()
        {
            while (GameManager.instance == null)
            {
                yield return null;
            }
            LoadItemData();
        }

        void OnDestroy()
        {
            if (!belongsElsewhere)
            {
                SaveItemData();
            }
        }

        public ItemData GenerateItemData(bool isLoaded)
        {
            ItemData itemData = new ItemData();

            // An id of 0 counts as unassigned. The first record built gets a new id from the
            // DataManager, and the item keeps that id from then on.
            if (id == 0)
            {
                id = GameManager.instance.dataManager.GenerateItemID();
            }
            itemData.id = id;
            itemData.isLoaded = isLoaded;
            itemData.scene = GameManager.instance.GetCurrentSceneName();
            itemData.name = itemName;
            itemData.quantity = quantity;
            itemData.position = transform.position;
            itemData.rotation = transform.rotation;

            return itemData;
        }

        void LoadItemData()
        {
            DataManager dataManager = GameManager.instance.dataManager;
            if (dataManager.IsItemRegistered(id))
            {
                if (dataManager.IsItemRegisteredInScene(id, GameManager.instance.GetCurrentSceneName()))
                {
                    // ChangeState must run before GenerateItemData so that the re-registered
                    // record carries the saved position, not the one placed in the scene.
                    ItemData origData = dataManager.GetItemData(id);
                    ChangeState(origData);
                    dataManager.AddItemData(GenerateItemData(true));
                }
                else
                {
                    belongsElsewhere = true;
                    Destroy(gameObject);
                }
            }
            else
            {
                dataManager.AddItemData(GenerateItemData(true));
            }
        }

        void SaveItemData()
        {
            // This runs from OnDestroy, so GameManager and its dataManager must still exist at
            // that point.
            GameManager.instance.dataManager.AddItemData(GenerateItemData(false));
        }

        public void ChangeState(ItemData data)
        {
            transform.position = data.position;
            transform.rotation = data.rotation;
            itemName = data.name;
            quantity = data.quantity;
        }
    }
}
