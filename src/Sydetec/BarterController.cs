/*
 * Holds one trader's stock and resell multiplier. AddItemToStock merges a sold item into an
 * existing stock entry or adds a new entry priced with resellModifier. SetBarterStatusInDialog
 * writes a purchase result into the "buySuccess" boolean of the Flowchart on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using JaldaTro;
using Fungus;

namespace Sydetec
{
    public class BarterController : MonoBehaviour
    {
        /// <summary>
        /// Only applied to stock entries created by AddItemToStock; merged entries keep their own
        /// priceModifier.
        /// </summary>
        public float resellModifier = 1.15f;
        public List<BarterItem> storeItems = new List<BarterItem>();
        public List<BarterItem> neededItems = new List<BarterItem>();
        
        public void AddItemToStock(ItemRef itemRef)
        {
            BarterItem newItem = new BarterItem();

            for (int i = 0; i < storeItems.Count; i++)
            {
                // Items are matched by item reference. A match adds to its quantity; for example,
                // 2 in stock plus 3 sold gives 5.
                if(storeItems[i].item == itemRef.item)
                {
                    storeItems[i].quantity += itemRef.quantity;
                    return;
                }
            }
            newItem.item = itemRef.item;
            newItem.quantity = itemRef.quantity;

            // Set selling price multiplier

            newItem.priceModifier = resellModifier;

            storeItems.Add(newItem);
        }

        public void SetBarterStatusInDialog(bool status)
        {
            var flowchart = gameObject.GetComponent<Flowchart>();
            if (flowchart == null)
            {
                Debug.LogError("No Flowchart component found in " + gameObject.name);
                return;
            }

            // Without a Flowchart on this object, the result is only logged and no variable is
            // set.
            flowchart.SetBooleanVariable("buySuccess", status);
        }
    }
}
