/*
 * One slot of an ItemContainerUi grid. Setup binds an item, its container and the parent window,
 * and redraws the icon, quantity, price and index label. Update redraws the cooldown curtain every
 * frame. A slot marked forSaleItem acts as a barter cart entry. AddToCart and RemoveFromCart
 * change quantityToBuy, check the player's "Old Dollars" against the whole cart across all sibling
 * slots, and swap the button between normal and success sprites. Setup has to run before the cart
 * methods, because it caches the BarterControllerUi instance they use for sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JaldaTro.MaxRaider;

namespace JaldaTro
{
    public class ItemSlotUi : MonoBehaviour
    {
        /// <summary>
        /// Null marks an empty slot; ItemContainerUi looks for free slots by this.
        /// </summary>
        public ItemRef itemRef;
        public Image iconUi;
        public TextMeshProUGUI quantityUi;
        public TextMeshProUGUI priceUi;
        public TextMeshProUGUI valueUI;
        public RectTransform curtainTransform;
        public bool draggable = true;
        public bool dropable = true;
        public bool forSaleItem;
        public Sprite buttonNormal;
        public Sprite buttonInteraction;
        public Sprite buttonNavigation;
        public Sprite buttonSelected;
        public Sprite buttonDisabled;
        public Sprite buttonSuccess;
        public Sprite buttonSuccessInteraction;
        public Sprite buttonSuccessNavigation;
        public Sprite buttonSuccessSelected;

        public ItemContainer parentItemContainer;
        public ItemContainerUi parentItemContainerUi;

        /// <summary>
        /// Units of this slot's stack currently in the cart. Setup resets it to 0 for sale items,
        /// and AddToCart multiplies it by the unit value when it totals the cart.
        /// </summary>
        public int quantityToBuy;

        BarterControllerUi baterCtrl;

        /// <summary>
        /// References are assigned first because the sale and curtain helpers read itemRef. Sale
        /// slots get their normal sprites back before the contents are drawn.
        /// </summary>
        public void Setup(ItemRef newItemRef, ItemContainer parentItemContainer, ItemContainerUi itemContainerUi, bool showQuantity = true, bool showPrice = false, string value = "")
        {
            parentItemContainerUi = itemContainerUi;
            this.parentItemContainer = parentItemContainer;
            itemRef = newItemRef;

            if (forSaleItem)        
                ResetButtonUi ();            

            if (itemRef != null)
            {
                iconUi.sprite = itemRef.item.icon;
                iconUi.enabled = true;

                // Draws the curtain at once, so the slot is correct before the next Update.
                CooldownCurtain();

                if (itemRef.item.stackble && showQuantity)
                {
                    quantityUi.gameObject.SetActive(true);
                    quantityUi.enabled = true;

                    quantityUi.text = itemRef.quantity.ToString();
                }
                else
                {
                    quantityUi.gameObject.SetActive(false);
                    quantityUi.enabled = false;
                }

                // There is no else branch, so with showPrice false the price label keeps its
                // earlier state. In the ItemContainerUi flow, the Setup(null) that runs before
                // this has already hidden it.
                if (showPrice)
                {
                    priceUi.gameObject.SetActive(true);
                    priceUi.enabled = true;

                    priceUi.text = "$" + itemRef.item.value.ToString();
                }

                // A sale slot starts with an empty cart and is clickable only if the player can
                // afford one unit. Other slots are always clickable.
                if (forSaleItem)
                {
                    quantityToBuy = 0;
                    SetupBuy();
                }
                else
                {
                    GetComponent<Button>().interactable = true;
                }
            }                
            else
            {
                iconUi.sprite = null;
                iconUi.enabled = false;

                quantityUi.gameObject.SetActive(false);
                quantityUi.enabled = false;

                priceUi.gameObject.SetActive(false);
                priceUi.enabled = false;

                // 75 is the curtain width used everywhere in this class; a height of 0 hides the
                // curtain.
                curtainTransform.sizeDelta = new Vector2(75, 0);
            }

            // An empty value hides the index label.
            if (value != "")
            {
                valueUI.gameObject.SetActive(true);
                valueUI.enabled = true;

                valueUI.text = value;
            }
            else
            {
                valueUI.gameObject.SetActive(false);
                valueUI.enabled = false;
            }

            baterCtrl = BarterControllerUi.instance;
        }

        void Update()
        {
            CooldownCurtain();
        }

        /// <summary>
        /// Curtain height is 75 times the fraction of the cooldown still remaining. For example,
        /// with cooldownTime 10 and lastUsed 4 the height is (75 / 10) * (10 - 4) = 45. Because
        /// cooldownTime is a float, the division is not integer division.
        /// </summary>
        void CooldownCurtain ()
        {
            if (itemRef != null)
            {
                if (itemRef.item == null)
                    return;

                if (itemRef.item.category == ItemType.instantEffect)
                {
                    // The cast relies on the instantEffect category always being used with
                    // ItemBaseInstantEffect assets; any other type throws InvalidCastException
                    // here.
                    ItemBaseInstantEffect itemEffect = (ItemBaseInstantEffect)itemRef.item;
                    if ((itemEffect.hasCooldown) && (itemRef.lastUsed < itemEffect.cooldownTime))
                    {
                        float height = (75 / itemEffect.cooldownTime) * (itemEffect.cooldownTime - itemRef.lastUsed);
                        curtainTransform.sizeDelta = new Vector2(75, height);
                    }
                    else
                        curtainTransform.sizeDelta = new Vector2(75, 0);
                }
                else             
                    curtainTransform.sizeDelta = new Vector2(75, 0); 
            }
            else 
                curtainTransform.sizeDelta = new Vector2(75, 0);
        }

        void SetupBuy()
        {
            // Uses the player container's HasItem check for "Old Dollars" against the price of one
            // unit.
            bool canBuy = GameController.instance.heroCharacter.GetComponent<ItemContainer>().HasItem ("Old Dollars", itemRef.item.value);
            Button button = gameObject.GetComponent<Button>();

            if (!canBuy)
            {
                if (button != null)
                    button.interactable = false;
            }
            else
            {
                if (button != null)
                    button.interactable = true;
            }                
        }

        /// <summary>
        /// Affordability is checked against the value already in the cart over all slots of the
        /// parent window, plus the cost of this click. Holding LeftControl adds 10 units, or all
        /// remaining units if fewer than 10 are left.
        /// </summary>
        public void AddToCart()
        {
            if (itemRef == null)
                return;
            
            bool buyAll = false;
            if (Input.GetKey(KeyCode.LeftControl))
            {
                buyAll = true;
            }

            ItemContainer playerItemContainer = GameController.instance.heroCharacter.GetComponent<ItemContainer>();

            int totalValue = 0;
            foreach (ItemSlotUi itemSlotUi in parentItemContainerUi.itemSlots)
            {
                if (itemSlotUi.itemRef != null)
                {
                    totalValue += itemSlotUi.itemRef.item.value * itemSlotUi.quantityToBuy;
                }
            }

            // Worked examples: with quantity 25 and quantityToBuy 0 and Ctrl held, 25 >= 10, so
            // the step is 10. With quantityToBuy 20, 25 >= 30 is false, so the step is 25 - 20 =
            // 5. Without Ctrl, only one unit's value is added to the total.
            int itemQuantity = (buyAll && itemRef.quantity >= (quantityToBuy + 10)) ? 10 : itemRef.quantity - quantityToBuy;
            totalValue += buyAll ? (itemRef.item.value * itemQuantity) : itemRef.item.value;

            // If the player cannot afford it, a negative sound plays and nothing changes.
            if (!playerItemContainer.HasItem("Old Dollars", totalValue))
            {
                SoundController.EmmitSound(baterCtrl.sfxNegative, transform.position);
                return;
            }            

            // The Ctrl step is capped at the remaining stock and a single step needs stock left,
            // so quantityToBuy never exceeds itemRef.quantity.
            if (itemRef.quantity > quantityToBuy)
            {
                SoundController.EmmitSound(baterCtrl.sfxAddItem, transform.position);
                quantityToBuy += buyAll ? itemQuantity : 1;             
            }

            // The multiplier label, such as "3x", replaces the index label from Setup and appears
            // only for 2 or more units.
            if (quantityToBuy > 1)
            {
                valueUI.gameObject.SetActive(true);
                valueUI.enabled = true;

                valueUI.text = quantityToBuy.ToString() + "x";
            }

            // Shows the stock left after the cart is taken out.
            quantityUi.text = (itemRef.quantity - quantityToBuy).ToString();

            // Success sprites mark a slot that has units in the cart; ResetButtonUi restores the
            // normal set.
            Image buttonImage = gameObject.GetComponent<Image>();
            if (buttonImage != null)           
                buttonImage.sprite = buttonSuccess;

            Button button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                // A fresh SpriteState leaves disabledSprite unset while the cart holds this item.
                SpriteState spriteState = new SpriteState();
                spriteState.highlightedSprite   = buttonSuccessSelected;
                spriteState.pressedSprite       = buttonSuccessInteraction;
                spriteState.selectedSprite      = buttonSuccessNavigation;

                button.spriteState = spriteState;
            }
            
                
        }

        /// <summary>
        /// With LeftControl, removes 10 units, or empties the cart if 10 or fewer are in it: 14
        /// becomes 4, 7 becomes 0. Without it, removes one unit, never going below 0.
        /// </summary>
        public void RemoveFromCart()
        {
            if (itemRef == null)
                return;

            bool removeAll = false;
            if (Input.GetKey(KeyCode.LeftControl))            
                removeAll = true;

            SoundController.EmmitSound(baterCtrl.sfxRemoveItem, transform.position);            

            if (removeAll && quantityToBuy > 10)
                quantityToBuy -= 10;
            else if (removeAll && quantityToBuy <= 10)
                quantityToBuy = 0;
            else if (!removeAll && quantityToBuy > 0)
                quantityToBuy -= 1;
            
            // Below 2 the label is hidden, though its text is still rewritten below.
            if (quantityToBuy < 2)
            {
                valueUI.gameObject.SetActive(false);
                valueUI.enabled = false;
            }

            valueUI.text = quantityToBuy.ToString() + "x";
            quantityUi.text = (itemRef.quantity - quantityToBuy).ToString();

            // An emptied cart entry goes back to the normal sprite set.
            if (quantityToBuy == 0)           
                ResetButtonUi ();          
        }

        /// <summary>
        /// Restores the normal sprite set, including the disabled sprite shown when SetupBuy turns
        /// interactable off.
        /// </summary>
        void ResetButtonUi ()
        {
            Image buttonImage = gameObject.GetComponent<Image>();
            if (buttonImage != null)
                buttonImage.sprite = buttonNormal;

            Button button = gameObject.GetComponent<Button>();
            if (button != null)
            {
                SpriteState spriteState = new SpriteState();
                spriteState.highlightedSprite   = buttonSelected;
                spriteState.pressedSprite       = buttonInteraction;
                spriteState.selectedSprite      = buttonNavigation;
                spriteState.disabledSprite      = buttonDisabled;

                button.spriteState = spriteState;
            }
        }
    }

    
}
