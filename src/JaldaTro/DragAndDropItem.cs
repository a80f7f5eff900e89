/*
 * Moves items between item containers by mouse drag. While MouseInputUIBlocker.BlockedByUI is
 * true, each frame raycasts the UI under the cursor for an ItemSlotUi. Pressing Fire1 on a
 * draggable slot takes its item out of that slot's container at once and shows a cursor icon that
 * follows the mouse. Releasing puts the item into an empty droppable slot's container. Over an
 * occupied slot or another panel, the item returns to its origin container. Where the raycast
 * finds no UI, a DropItemCommand is queued.
 */
using System.Collections.Generic;
using JaldaTro.MaxRaider;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JaldaTro
{
    public class DragAndDropItem : MonoBehaviour
    {
        public GraphicRaycaster m_Raycaster;
        public EventSystem m_EventSystem;
        public Image itemCursorImage;

		/// <summary>
		/// Together with previousItemSlot and itemRef, this holds the drag state between frames
		/// until Fire1 is released.
		/// </summary>
		PointerEventData m_PointerEventData;
        ItemSlotUi previousItemSlot;
		bool isDragging =  false;
        ItemRef itemRef;
        /// <summary>
        /// Filled by RaycastSlot; Update uses its count to tell a non-slot panel from empty space,
        /// so it is valid only after this frame's raycast.
        /// </summary>
        List <RaycastResult> results;

        void Update()
        {
            if(MouseInputUIBlocker.BlockedByUI)
            {
                ItemSlotUi itemSlotUi = RaycastSlot();

                // If click on a slot
                if (itemSlotUi != null)
                {
                    if(!isDragging && Input.GetButtonDown("Fire1") && itemSlotUi.draggable)
                    {
                        isDragging = true;
                        previousItemSlot = itemSlotUi;
                        itemRef = previousItemSlot.itemRef;

                        // The item leaves its container when the drag starts, so each release
                        // branch below must put it somewhere: the target slot, the origin
                        // container, or a drop command.
                        previousItemSlot.parentItemContainer.RemoveItem(itemRef);

                        itemCursorImage.sprite = itemRef.item.icon;
                        itemCursorImage.gameObject.SetActive(true);

                        itemCursorImage.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    }

                    if(isDragging && Input.GetButtonUp("Fire1"))
                    {
                        isDragging = false;
                        itemCursorImage.gameObject.SetActive(false);
                        
                        // A target slot accepts the item only if it is empty and dropable;
                        // otherwise the item goes back to the container it came from.
                        if(itemSlotUi.itemRef == null && itemSlotUi.dropable)
                            itemSlotUi.parentItemContainer.AddItem(itemRef);
                        else
                            previousItemSlot.parentItemContainer.AddItem(itemRef);
                    }
                }
                else
                {
                    // If clicked a panel
                    if(results.Count > 0)
                    {
                        if(isDragging && Input.GetButtonUp("Fire1"))
                        {
                            isDragging = false;
                            previousItemSlot.parentItemContainer.AddItem(itemRef);
                            itemCursorImage.gameObject.SetActive(false);
                        }
                    }
                    // If didn't hit any UI
                    else
                    {
                        if(isDragging && Input.GetButtonUp("Fire1"))
                        {
                            isDragging = false;
                            itemCursorImage.gameObject.SetActive(false);

                            // The drop command receives the origin container and the dragged item.
                            CommandInvoker.AddCommand(new DropItemCommand(previousItemSlot.parentItemContainer, itemRef));
                        }
                    }
                }
            }

            // This runs outside the UI check, so the icon keeps following the mouse while the
            // button is held anywhere.
            if(isDragging && Input.GetButton("Fire1"))
            {
                itemCursorImage.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            }
        }

        /// <summary>
        /// Builds a fresh pointer event at the mouse, raycasts into a new list, and returns the
        /// first hit that has an ItemSlotUi, in the raycaster's result order; it returns null if
        /// there is none.
        /// </summary>
        ItemSlotUi RaycastSlot()
        {
			m_PointerEventData = new PointerEventData(m_EventSystem);
			m_PointerEventData.position = Input.mousePosition;
            results = new List<RaycastResult>();

			m_Raycaster.Raycast(m_PointerEventData, results);

			foreach (RaycastResult result in results)
			{
                ItemSlotUi itemSlotUi = result.gameObject.GetComponent<ItemSlotUi>();

                if(itemSlotUi != null)
                {
                    return itemSlotUi;
                }
			}

            return null;
        }
    }
}
