/*
 * Drives a buy panel and a sell panel of item containers. Each frame it keeps every active panel
 * above its target's world position on screen and rewrites the panel title with a running total of
 * item value times quantity. The sell total comes from the target container's inventory, and the
 * buy total comes from the quantities chosen in the buy panel's slots. The public Conclude and
 * Cancel methods end a trade: they move items or "Old Dollars" between the hero's ItemContainer
 * and the target, queue a close command, raise a trade-finished event, and reset the flag that
 * gates the open-window sound.
 */
using System.Collections.Generic;
using JaldaTro.MaxRaider;
using UnityEngine;

namespace JaldaTro
{
    public class BarterControllerUi : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; a later duplicate destroys only its own component, not its
        /// GameObject.
        /// </summary>
        public static BarterControllerUi instance;
        public GameObject buyItemSlotPrefab;
        public ItemContainerUi buyUi, sellUi;
        public float panelDistance = 4.5f;
        public SFXClip sfxAddItem, sfxRemoveItem, sfxConfirm, sfxCancel, sfxNegative, sfxOpenWindow;

        /// <summary>
        /// Makes the open sound play once per opening; Initialize sets it and every Conclude or
        /// Cancel method clears it.
        /// </summary>
        bool initialized = false;

        void Awake()
        {
            if (instance == null)
                instance = this;
            else
                Destroy (this);
        }

        void Update()
        {
            // A panel is updated only while it is shown and has a target; if both panels are
            // active, both are updated in the same frame.
            if (buyUi.itemContainerPanel.activeSelf && buyUi.targetItemContainer != null)
            {
                if (!initialized)
                    Initialize ();

                UpdatePanelPosition (buyUi.targetItemContainer.transform, buyUi.itemContainerPanel.transform);
                UpdatePurchaseValue ();
            }

            if (sellUi.itemContainerPanel.activeSelf && sellUi.targetItemContainer != null)
            {
                if (!initialized)
                    Initialize ();

                UpdatePanelPosition (sellUi.targetItemContainer.transform, sellUi.itemContainerPanel.transform);
                UpdateSaleValue ();
            }
        }

        void Initialize()
        {
            initialized = true;

            SoundController.EmmitSound (sfxOpenWindow, transform.position);
        }

        /// <summary>
        /// Takes a point panelDistance world units above the target and projects it through the
        /// main camera. For example, a target at (2, 0, 5) is projected from (2, 4.5, 5). Moves
        /// smaller than 0.1 are skipped, so a still panel is not repositioned every frame.
        /// </summary>
        void UpdatePanelPosition(Transform target, Transform targetPanel)
        {
            RectTransform panelRt = targetPanel.GetComponent<RectTransform>();
            Vector3 newPos = new Vector3(target.position.x, target.position.y + panelDistance, target.position.z);
            Vector3 screenPos = Camera.main.WorldToScreenPoint(newPos);
            if(Vector3.Distance(panelRt.position, screenPos) > 0.1f)
            {
                screenPos.z = 100;
                panelRt.position = screenPos;
            }
        }

        /// <summary>
        /// Example: one entry worth 5 with quantity 3 and one worth 20 with quantity 1 give 35, so
        /// the title reads "Sell Items ($35)"; the $ before the brace is literal text.
        /// </summary>
        void UpdateSaleValue()
        {
            int totalValue = 0;
            foreach (var item in sellUi.targetItemContainer.inventory)
            {
                totalValue = totalValue + (item.item.value * item.quantity);
            }

            string title = $"Sell Items (${totalValue})";

            sellUi.SetWindowTitle(title);
        }

        void UpdatePurchaseValue()
        {
            int totalValue = 0;
            foreach (var itemSlot in buyUi.itemSlots)
            {
                // Empty slots are skipped, and a slot with quantityToBuy of 0 adds nothing.
                if (itemSlot.itemRef != null)
                    totalValue = totalValue + (itemSlot.itemRef.item.value * itemSlot.quantityToBuy);
            }

            string title = $"Buy Items (${totalValue})";

            buyUi.SetWindowTitle(title);
        }

        public void ConcludeSale()
        {
            // The total must be computed before the inventory is cleared below, or the payment
            // would be 0.
            int totalValue = 0;
            foreach (var item in sellUi.targetItemContainer.inventory)
            {
                totalValue = totalValue + (item.item.value * item.quantity);
            }

            sellUi.targetItemContainer.inventory.Clear();

            // Payment goes to the hero as one ItemRef of the full total; it merges into an
            // existing entry only if that item is stackable.
            ItemRef totalValueRef = new ItemRef(ItemLibrary.GetItemByName("Old Dollars"), totalValue, 1000);

            GameController.instance.heroCharacter.GetComponent<ItemContainer>().AddItem(totalValueRef);

            CommandInvoker.AddCommand(new CloseItemContainerCommand(sellUi.targetItemContainer.title));

            EmmitEvent(sellUi.targetItemContainer, TradeType.Sell, totalValue);
            initialized = false;

            SoundController.EmmitSound (sfxConfirm, transform.position);
        }

        public void ConcludePurchase()
        {
            ItemContainer playerInventory = GameController.instance.heroCharacter.GetComponent<ItemContainer>();

            List<ItemRef> newInventory = new List<ItemRef>();

            int totalValue = 0;

            // For each slot with an item and a positive quantity, the price is added to the total.
            // Two separate ItemRef objects are built: one for the player, which AddItem may store
            // as-is, and one used later to remove stock from the trader.
            for (int i = 0; i < buyUi.itemSlots.Count; i++)
            {
                ItemSlotUi itemSlot = buyUi.itemSlots[i];

                if (itemSlot.itemRef != null && itemSlot.quantityToBuy > 0)
                {
                    totalValue = totalValue + (itemSlot.itemRef.item.value * itemSlot.quantityToBuy);

                    ItemRef itemRef = new ItemRef(itemSlot.itemRef.item, itemSlot.quantityToBuy, 1000);
                    ItemRef traderItemRef = new ItemRef(itemSlot.itemRef.item, itemSlot.quantityToBuy, 1000);

                    // The cast assumes any item in the firearm category is an ItemBaseFirearm
                    // asset. The player's copy is rebuilt as an ItemFirearmRef using the asset's
                    // ammo type and capacity.
                    if (traderItemRef.item.category == ItemType.firearm)
                    {
                        ItemBaseFirearm firearmBase = (ItemBaseFirearm) traderItemRef.item;
                        itemRef = new ItemFirearmRef(firearmBase, itemRef.quantity, firearmBase.ammoType, firearmBase.ammoCapacity, 0, 0);
                    }

                    newInventory.Add(traderItemRef);
                    playerInventory.AddItem(itemRef);

                    // The event key is "<title>_<value>", for example "Pistol_50", sent with the
                    // bought quantity.
                    GenericEvents.Trigger ("Player buy item", $"{itemRef.item.title}_{itemRef.item.value}", itemRef.quantity);
                }
            }

            // Money is taken once after the loop. RemoveItem subtracts from the first "Old
            // Dollars" entry, or deletes that entry if it holds no more than the total; for
            // example, 100 minus 35 leaves 65.
            ItemRef totalValueRef = new ItemRef(ItemLibrary.GetItemByName("Old Dollars"), totalValue, 1000);
            playerInventory.RemoveItem(totalValueRef);

            // Trader stock is reduced only after all slots are read, each entry removing its
            // quantity from the first entry with the same title.
            foreach (ItemRef itemRef in newInventory)
            {
                buyUi.targetItemContainer.RemoveItem(itemRef);
            }

            // The purchase closes by the panel's containerTitle, while the sale closes by the
            // target container's title.
            CommandInvoker.AddCommand(new CloseItemContainerCommand(buyUi.containerTitle));

            EmmitEvent(buyUi.targetItemContainer, TradeType.Buy, totalValue);
            initialized = false;

            SoundController.EmmitSound (sfxConfirm, transform.position);
        }

        public void CancelSale()
        {
            ItemContainer playerInventory = GameController.instance.heroCharacter.GetComponent<ItemContainer>();

            // Every item placed in the sell container goes back to the hero before the container
            // is emptied, and the event reports 0.
            foreach (ItemRef itemRef in sellUi.targetItemContainer.inventory)
            {
                playerInventory.AddItem(itemRef);
            }
            sellUi.targetItemContainer.inventory.Clear();

            CommandInvoker.AddCommand(new CloseItemContainerCommand(sellUi.targetItemContainer.title));

            EmmitEvent(sellUi.targetItemContainer, TradeType.Sell, 0);
            initialized = false;

            SoundController.EmmitSound (sfxCancel, transform.position);
        }

        /// <summary>
        /// No items move here, because the chosen quantities exist only in the buy slots.
        /// </summary>
        public void CancelPurchase()
        {
            CommandInvoker.AddCommand(new CloseItemContainerCommand(buyUi.containerTitle));

            EmmitEvent(buyUi.targetItemContainer, TradeType.Buy, 0);
            initialized = false;

            SoundController.EmmitSound (sfxCancel, transform.position);
        }

        /// <summary>
        /// Only a container on the same GameObject as a CharacterController raises an event, named
        /// after its unique_name, for example "trader01-TradeFinished".
        /// </summary>
        void EmmitEvent (ItemContainer itemContainer, TradeType tradeType, int value)
        {
            CharacterController target = itemContainer.GetComponent<CharacterController>();

            if (target == null)
                return;

            GenericEvents.Trigger (target.unique_name + "-TradeFinished");
        }
    }
}
