/*
 * Drives the player's inventory panel each frame. Items queued in the player character's inventory
 * list move into the first free toolbelt or inventory slot, or are dropped when none is free. A UI
 * raycast under the mouse sets hoverSlot and hoverItemRef, which feed drag and drop and the
 * tooltip, so UpdateUiRaycast must run before those steps. A drag empties its origin slot on
 * press; on release the item swaps, moves or is dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Sydetec
{
    public class InventoryUi : MonoBehaviour
    {
        public GraphicRaycaster m_Raycaster;
        public EventSystem m_EventSystem;
        public List<InventorySlotUi> toolbeltSlots = new List<InventorySlotUi>();
        public List<InventorySlotUi> inventorySlots = new List<InventorySlotUi>();
        public List<InventorySlotUi> sellSlots = new List<InventorySlotUi>();
        public Image itemCursorImage;
        public TextMeshProUGUI creditsText;

        public ItemRef hoverItemRef;
        public InventorySlotUi hoverSlot;
        public ItemRef dragingItemRef;
        public bool isDraging = false;
        public InventorySlotUi dragOriginSlot;
        PointerEventData m_PointerEventData;
        public float tooltipTimer = 0.7f;
        float tooltipCounter;
        bool showingTooltip;

        CharacterController player;

        /// <summary>
        /// Only logs missing references; the component keeps running.
        /// </summary>
        void Start()
        {
            if (m_Raycaster == null) { Debug.LogError("Raycaster is missing in InventoryUi"); }
            if (m_EventSystem == null) { Debug.LogError("EventSystem is missing in InventoryUi"); }
            player = GameManager.instance.playerCharacter;
            if (player == null) { Debug.LogError("Player character could not be found by InventoryUI"); }
            if (toolbeltSlots.Count == 0) { Debug.LogError("toolbeltSlots is empty in InventoryUI"); }
            if (inventorySlots.Count == 0) { Debug.LogError("inventorySlots is empty in InventoryUI"); }
            if (itemCursorImage == null) { Debug.LogError("itemCursorImage is missing in InventoryUi"); }
        }

        void Update()
        {
            TransferItemsFromCharacter();
            UpdateUiRaycast();
            UpdateDragAndDrop();
            UpdateTooltip();
            UpdateCredtis();
        }

        /// <summary>
        /// Each queued ItemRef is placed through AddItem, then the character's list is cleared so
        /// the same items are not added again next frame.
        /// </summary>
        void TransferItemsFromCharacter()
        {
            if (player.inventory.Count >= 1)
            {
                for (int i = 0; i < player.inventory.Count; i++)
                {
                    AddItem(player.inventory[i]);
                }
                player.inventory.Clear();
            }
        }

        /// <summary>
        /// Toolbelt slots are searched before inventory slots, so new items fill the toolbelt
        /// first; sellSlots are never searched. Returns null when every searched slot holds an
        /// itemRef.
        /// </summary>
        InventorySlotUi GetFirstAvailableSlot()
        {
            for (int i = 0; i < toolbeltSlots.Count; i++)
            {
                InventorySlotUi slot = toolbeltSlots[i];
                if (slot.itemRef == null)
                {
                    return slot;
                }
            }
            for (int i = 0; i < inventorySlots.Count; i++)
            {
                InventorySlotUi slot = inventorySlots[i];
                if(slot.itemRef == null)
                {
                    return slot;
                }
            }
            
            return null;
        }

        void AddItem(ItemRef itemRef)
        {
            InventorySlotUi availableSlot = GetFirstAvailableSlot();
            if(availableSlot == null)
            {
                Debug.Log("Inventory Full - drop item");
                player.DropItem(itemRef);
                return;
            }
            availableSlot.Setup(itemRef);
        }

        /// <summary>
        /// While an item is hovered and nothing is dragged, time accumulates. At tooltipTimer (0.7
        /// by default) the tooltip is shown and the count restarts, so ShowTooltip and Setup run
        /// again every 0.7 seconds of hover. Any other frame hides it and resets the count.
        /// </summary>
        void UpdateTooltip()
        {
            if (hoverItemRef != null && isDraging == false)
            {
                tooltipCounter += Time.deltaTime;
                if (tooltipCounter >= tooltipTimer)
                {
                    tooltipCounter = 0;
                    showingTooltip = true;
                    GameManager.instance.uiManager.ShowTooltip();
                    GameManager.instance.uiManager.tooltipController.Setup(hoverItemRef.item);
                }
            }
            else
            {
                tooltipCounter = 0;
                showingTooltip = false;
                GameManager.instance.uiManager.HideTooltip();
            }
        }
        
        void UpdateDragAndDrop()
        {
            // On a press over a filled slot, that slot is emptied at once and remembered as the
            // origin, and the cursor image takes the item's icon.
            if (hoverItemRef != null && isDraging == false && Input.GetButtonDown("Fire1"))
            {
                isDraging = true;
                dragingItemRef = hoverItemRef;
                hoverSlot.Setup(null);
                dragOriginSlot = hoverSlot;
                itemCursorImage.gameObject.SetActive(true);
                itemCursorImage.sprite = dragingItemRef.item.icon;
                itemCursorImage.transform.position = hoverSlot.iconUi.transform.position;
            }
            if (isDraging == true && Input.GetButton("Fire1") == true)
            {
                itemCursorImage.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
            // Release uses this frame's raycast. Over another filled slot, that item goes back to
            // the origin and the dragged one takes its place, a swap. Over an empty slot, or over
            // the origin, which was emptied on press, the item just moves. Off any slot, hoverSlot
            // is null and the player character drops it.
            if (isDraging == true && Input.GetButtonUp("Fire1") == true)
            {
                isDraging = false;
                itemCursorImage.gameObject.SetActive(false);
                itemCursorImage.sprite = null;
                if(hoverItemRef != null)
                {
                    dragOriginSlot.Setup(hoverItemRef);
                }
                if(hoverSlot != null)
                {
                    hoverSlot.Setup(dragingItemRef);
                }
                else
                {
                    GameManager.instance.playerCharacter.DropItem(dragingItemRef);
                }
                hoverItemRef = null;
                hoverSlot = null;
                dragOriginSlot = null;
            }
        }

        /// <summary>
        /// Hover state refreshes only while MouseInputUIBlocker.BlockedByUI is true; otherwise both
        /// hover fields are cleared, so a release there drops the dragged item.
        /// </summary>
        void UpdateUiRaycast()
        {
            if (MouseInputUIBlocker.BlockedByUI)
            {
                ItemRef itemRef = GetItemWithUiRaycast();
                if (itemRef != null)
                {
                    hoverItemRef = itemRef;    
                }
                else
                {
                    hoverItemRef = null;
                }
            }
            else
            {
                hoverItemRef = null;
                hoverSlot = null;
            }
        }

        /// <summary>
        /// Sets hoverSlot as a side effect, then returns the itemRef of the first hit slot whose
        /// itemRef and item are both set, or null.
        /// </summary>
        ItemRef GetItemWithUiRaycast()
        {
            var results = RaycastUi();
            SetHoverSlot(results);
            for (int i = 0; i < results.Count; i++)
            {
                InventorySlotUi slot = results[i].gameObject.GetComponent<InventorySlotUi>();
                if(slot != null)
                {
                    if(slot.itemRef != null)
                    {
                        if(slot.itemRef.item != null)
                        {
                            return slot.itemRef;
                        }
                    }
                }
            }
            return null;
        }

        void SetHoverSlot(List<RaycastResult> results)
        {
            for (int i = 0; i < results.Count; i++)
            {
                InventorySlotUi slot = results[i].gameObject.GetComponent<InventorySlotUi>();
                if (slot != null)
                {
                    hoverSlot = slot;
                    return;
                }
            }
            hoverSlot = null;
        }

        /// <summary>
        /// Builds a new PointerEventData and result list on each call, at the current mouse
        /// position.
        /// </summary>
        List<RaycastResult> RaycastUi()
        {
            //Set up the new Pointer Event
            m_PointerEventData = new PointerEventData(m_EventSystem);
            //Set the Pointer Event Position to the mouse position
            m_PointerEventData.position = Input.mousePosition;
            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();
            //Raycast using the Graphics Raycaster and mouse click position
            m_Raycaster.Raycast(m_PointerEventData, results);
            return results;
        }

        /// <summary>
        /// Reads credits from GameManager.instance.playerController every frame, behind a
        /// TextMeshPro sprite tag.
        /// </summary>
        public void UpdateCredtis()
        {
            creditsText.text = "<sprite=0>" + GameManager.instance.playerController.credits.ToString();
        }
    }
}
