/*
 * On each SerializationEvents.OnSerializeData event, records this object's ItemContainer title and
 * inventory as a DataWorldItemContainer in the current scene's itemContainersData. Start fetches
 * the container that Serialize reads.
 */
using UnityEngine;

namespace JaldaTro
{
    public class SerializerWorldItemContainer : MonoBehaviour
    {
        private ItemContainer itemContainer;

        // Start is called before the first frame update
        void Start()
        {
            itemContainer = gameObject.GetComponent<ItemContainer>();
            if (itemContainer == null)
            {
                Debug.LogError("No ItemContainer found for SerializeWorldItemContainer in GameObject " + gameObject.name);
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
            // Each serialize event appends a new entry; this class does not clear earlier ones
            // from the list.
            DataWorldItemContainer dataItemContainer
            = new DataWorldItemContainer(itemContainer.title, itemContainer.inventory);
            DataManager.instance.currentSceneData.itemContainersData.Add(dataItemContainer);
        }
    }
}
