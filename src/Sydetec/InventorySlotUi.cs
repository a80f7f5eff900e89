/*
 * Shows one inventory slot's ItemRef. Setup shows the icon, and a count label for quantities above
 * 1, or hides both when given null; Update drops the ItemRef once its item becomes null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Sydetec
{
    public class InventorySlotUi : MonoBehaviour
    {
        public ItemRef itemRef;
        public Image iconUi;
        public bool draggable = true;
        public TextMeshProUGUI quantityUi;

        void Update()
        {
            if(itemRef != null)
            {
                if(itemRef.item == null)
                {
                    itemRef = null;
                }
            }
        }

        public void Setup(ItemRef newItemRef)
        {
            itemRef = newItemRef;
            if(itemRef != null)
            {
                iconUi.sprite = itemRef.item.icon;
                iconUi.enabled = true;
                // A quantity of 1 hides the label, so only stacks show a number; for example, 3
                // shows "3".
                if(itemRef.quantity > 1)
                {
                    quantityUi.gameObject.SetActive(true);
                    quantityUi.text = itemRef.quantity.ToString();
                }
                else
                {
                    quantityUi.gameObject.SetActive(false);
                }
            }
            else
            {
                iconUi.sprite = null;
                iconUi.enabled = false;
                quantityUi.gameObject.SetActive(false);
            }
        }
    }
}
