/*
 * Runs the trading window for the current trader. Each frame it recomputes the totals of whichever
 * buy or sell panels are open, writes them into the panel titles, and places the panels under the
 * trader on screen. SetupBuyPanel rebuilds the buy slots from currentBarter's stock. BuyItems
 * checks the buy total against the player's credits, buys the selected units, reports the result
 * to the trader's Flowchart and rebuilds the panel. SellItems pays for the filled sell slots and
 * moves their items into the trader's stock. PutItemsBackInInventory returns unsold items to the
 * player and empties the sell slots.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using JaldaTro;

namespace Sydetec
{
    public class BarterUi : MonoBehaviour
    {
        public TextMeshProUGUI buyPanelTitle;
        public TextMeshProUGUI sellPanelTitle;
        public string buyTitle = "Buy Items";
        public string sellTitle = "Sell Items";
        public GameObject buyItemSlotPrefab;
        public Transform buySlotsContainer;
        public Transform buyContentContainer; 

        /// <summary>
        /// SetupBuyPanel and UpdatePanelPosition return early while this is null.
        /// </summary>
        public BarterController currentBarter;
        /// <summary>
        /// Recomputed only while the buy panel is open, and BuyItems compares credits against the
        /// last computed value.
        /// </summary>
        public int buyTotal;
        public int sellTotal;

        public List<BarterItemUi> buySlots;

        private void Start()
        {
            // Writes the titles with the starting totals before the first Update.
            UpdateBuyTitle();
            UpdateSellTitle();
        }

        private void Update()
        {
            if (GameManager.instance.uiManager.buyItems.activeSelf)
            {
                UpdateBuyAmmount();
            }
            if (GameManager.instance.uiManager.sellItems.activeSelf)
            {
                UpdateSellAmmount();
            }
            // Runs every frame, even when neither panel is open; it only returns early when there
            // is no current trader.
            UpdatePanelPosition();
        }

        public void UpdateBuyAmmount()
        {
            // The guard repeats the check in Update, so outside callers can call this at any time
            // without touching the total.
            if (!GameManager.instance.uiManager.buyItems.activeSelf)
            {
                return;
            }
            buyTotal = 0;

        
            for (int i = 0; i < buySlots.Count; i++)
            {
                if (buySlots[i].buyThis)
                {
                    // For example, selected slots priced 30 and 45 give 75, shown as "Buy Items
                    // ($75)".
                    buyTotal += buySlots[i].barterItem.price;
                }
            }
            UpdateBuyTitle();
        }

        public void UpdateBuyTitle()
        {
            buyPanelTitle.text = buyTitle + " ($" + buyTotal.ToString() + ")";
        }

        public void UpdateSellAmmount()
        {
            if (!GameManager.instance.uiManager.sellItems.activeSelf)
            {
                return;
            }
            int total = 0;

            // The sell slots belong to the inventory UI, not to this component.
            var sellSlots = GameManager.instance.uiManager.inventoryUi.sellSlots;
            foreach (var slot in sellSlots)
            {
                // Each filled slot adds its item's value for each unit. For example, one at 10
                // and two at 25 give 60.
                if (slot.itemRef != null && slot.itemRef.item != null)
                {
                    total += slot.itemRef.item.value * slot.itemRef.quantity;
                    
                }
            }
            sellTotal = total;
            UpdateSellTitle();
        }

        public void UpdateSellTitle()
        {
            sellPanelTitle.text = sellTitle + " ($" + sellTotal.ToString() + ")";
        }

        public void PutItemsBackInInventory()
        {
            var sellSlots = GameManager.instance.uiManager.inventoryUi.sellSlots;
            foreach (var slot in sellSlots)
            {
                if (slot.itemRef != null && slot.itemRef.item != null)
                {

                    // The ItemRef the slot holds is given to the inventory, and the second loop
                    // then clears the slot's reference.
                    GameManager.instance.playerCharacter.inventory.Add(slot.itemRef);

                }
            }

            // Every sell slot is cleared, filled or not, by setting itemRef directly rather than
            // calling Setup.
            for (int i = 0; i < GameManager.instance.uiManager.inventoryUi.sellSlots.Count; i++)
            {
                GameManager.instance.uiManager.inventoryUi.sellSlots[i].itemRef = null;
            }
        }

        public void SetupBuyPanel()
        {
            if (currentBarter == null)
            {
                Debug.LogError("currentBarterController is missing in BarterUi.");
                return;
            }

            // Old slot objects are destroyed before the list is cleared; null entries are skipped.
            for (int i = 0; i < buySlots.Count; i++)
            {
                if(buySlots[i] != null)
                {
                    Destroy(buySlots[i].gameObject);
                }
            }
            buySlots.Clear();

            // One slot is made for each stock entry, whatever its quantity.
            for (int i = 0; i < currentBarter.storeItems.Count; i++)
            {
                var newSlot = Instantiate(buyItemSlotPrefab, 
                    buySlotsContainer);
                var newSlotUi = newSlot.GetComponent<BarterItemUi>();

                newSlotUi.SetupBuy(currentBarter.storeItems[i]);

                buySlots.Add(newSlotUi);
            }
        }

        public void BuyItems()
        {
            // Verify the player can buy
            if(buyTotal > GameManager.instance.playerController.credits)
            {
                // Nothing is bought; "buySuccess" is set to false on the trader's Flowchart.
                currentBarter.SetBarterStatusInDialog(false);
                return;
            }
            for (int i = 0; i < buySlots.Count; i++)
            {
                if (buySlots[i].buyThis)
                {
                    // One unit goes to the inventory for that entry's single price and leaves the
                    // stock; an entry with none left is removed.
                    var itemRef = new ItemRef();
                    // A new ItemRef is built each time, so the inventory never shares the trader's
                    // BarterItem.
                    itemRef.item = buySlots[i].barterItem.item;
                    itemRef.quantity = 1;

                    GameManager.instance.playerCharacter.inventory.Add(itemRef);
                    // For example, with 100 credits and selected prices of 30 and 45, the player
                    // is left with 25.
                    GameManager.instance.playerController.credits -= buySlots[i].barterItem.price;
                    buySlots[i].barterItem.quantity -= 1;
                    if (buySlots[i].barterItem.quantity <= 0)
                    {
                        currentBarter.storeItems.Remove(buySlots[i].barterItem);
                    }
                }
            }
            currentBarter.SetBarterStatusInDialog(true);
            // The rebuild clears every selection and checks affordability again against the
            // lowered credits; sold-out entries no longer get a slot.
            SetupBuyPanel();
        }

        public void SellItems()
        {
            // Each sold slot pays its item's value for each unit, joins the barter stock at
            // resellModifier, and is emptied. Credits are added once after the loop.
            int total = 0;
            var sellSlots = GameManager.instance.uiManager.inventoryUi.sellSlots;
            foreach (var slot in sellSlots)
            {
                if (slot.itemRef != null && slot.itemRef.item != null)
                {

                    total += slot.itemRef.item.value * slot.itemRef.quantity;
                    // The slot's ItemRef is passed in, and AddItemToStock copies its item and
                    // quantity into the trader's stock.
                    currentBarter.AddItemToStock(slot.itemRef);
                    slot.Setup(null);

                }
            }

            GameManager.instance.playerController.credits += total;
        }

        public void UpdatePanelPosition()
        {
            if(currentBarter == null)
            {
                return;
            }

            var barterT = currentBarter.transform;
            // The anchor is two world units below the trader. It is converted to a screen point
            // with Camera.main, and both open panels are moved to that same point.
            Vector3 targetPos = new Vector3(barterT.position.x, barterT.position.y - 2, barterT.position.z);
            Vector3 posToUse = Camera.main.WorldToScreenPoint(targetPos);

            if (GameManager.instance.uiManager.buyItems.activeSelf)
            {
                GameManager.instance.uiManager.buyItems.GetComponent<RectTransform>().position = posToUse;
            }
            if (GameManager.instance.uiManager.sellItems.activeSelf)
            {
                GameManager.instance.uiManager.sellItems.GetComponent<RectTransform>().position = posToUse;
            }
        }
    }
}
