/*
 * Drives one slot in the barter panels. For a slot with buySlot false, Update shows a price label
 * while the inventory slot holds an item and hides it while the slot is empty. That price comes
 * from the item's value. A buy slot is filled by SetupBuy from a BarterItem: it shows that item's
 * price and disables the button when the player cannot afford it. ClickBuyItem toggles buyThis,
 * which BarterUi sums and buys, and swaps the background and button sprite set between the normal
 * and success looks.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using JaldaTro;

namespace Sydetec
{
    public class BarterItemUi : MonoBehaviour
    {
        /// <summary>
        /// Update ignores slots with this set, so their price label is controlled only by SetupBuy.
        /// </summary>
        public bool buySlot;
        public TextMeshProUGUI priceText;
        public bool buyThis;
        public InventorySlotUi slot;
        public Image itemIconImage;
        public Image slotBgImage;
        public Button button;
        public Sprite bgActive, bgSelected, bgInteraction, bgNavigation;
        public Sprite bgSuccess, bgSuccessSelected, bgSuccessInteraction, bgSuccessNavigation;
        public BarterItem barterItem;

        private void Update()
        {
            // Both checks read slot.itemRef each frame, so the label follows the slot being filled
            // or emptied.
            if(slot.itemRef != null && !buySlot)
            {
                ShowPrice();
            }
            if (slot.itemRef == null && !buySlot)
            {
                HidePrice();
            }
        }

        private void ShowPrice()
        {
            // The text is written only when the label goes from inactive to active, so a label
            // that stays shown is not refreshed.
            if (!priceText.gameObject.activeSelf)
            {
                priceText.gameObject.SetActive(true);
                if (!buySlot)
                {
                    priceText.text = "$" + slot.itemRef.item.value.ToString();
                } else
                {
                    priceText.text = "$" + barterItem.price.ToString();
                }
                
            }
        }

        private void HidePrice()
        {
            if (priceText.gameObject.activeSelf)
            {
                priceText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The text is set first because ShowPrice only rewrites it when the label was inactive.
        /// </summary>
        public void SetupBuy(BarterItem newBarterItem)
        {
            barterItem = newBarterItem;
            itemIconImage.sprite = barterItem.item.icon;
            priceText.text = "$" + barterItem.price.ToString();
            ShowPrice();

            // Affordability is checked once, against credits at setup time. A price equal to the
            // credits is affordable.
            if (barterItem.price > GameManager.instance.playerController.credits)
            {
                button.interactable = false;
            } else
            {
                button.interactable = true;
            }
        }

        public void ClickBuyItem()
        {
            // Each click flips the selection and swaps all four sprites to match: the success set
            // when selected, the normal set when not.
            if (!buyThis)
            {
                buyThis = true;
                slotBgImage.sprite = bgSuccess;
                var spriteState = button.spriteState;
                spriteState.highlightedSprite = bgSuccessSelected;
                spriteState.pressedSprite = bgSuccessInteraction;
                spriteState.selectedSprite = bgSuccessNavigation;
                button.spriteState = spriteState;
            } else
            {
                buyThis = false;
                slotBgImage.sprite = bgActive;
                var spriteState = button.spriteState;
                spriteState.highlightedSprite = bgSelected;
                spriteState.pressedSprite = bgInteraction;
                spriteState.selectedSprite = bgNavigation;
                button.spriteState = spriteState;
            }
        }
    }
}
