/*
 * Shows an ItemContainer's contents as a grid of ItemSlotUi components. On Start it can build the
 * slots from a prefab. It listens, keyed by containerTitle, for open and close events, and also
 * for one update event shared by all containers. Opening binds the container, clears every slot,
 * fills slots from the container's list, sets the title and activates the panel and its
 * UiAnimators. An update for the bound container repeats the clear-and-fill. CloseWindow does not
 * hide anything itself; it queues a command.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using JaldaTro.MaxRaider;

namespace JaldaTro
{
    public class ItemContainerUi : MonoBehaviour
    {
        public bool generateSlots = true;
        public int itemSlotCount = 16;
        public string containerTitle;
        /// <summary>
        /// Filled by InstantiateItemSlots when generateSlots is true; otherwise it has to be filled
        /// in the inspector.
        /// </summary>
        public List<ItemSlotUi> itemSlots = new List<ItemSlotUi>();
        public GameObject itemContainerPanel;
        public GameObject itemSlotPrefab;
        public bool showPrice;
        public bool showValueText;
        public Transform slotsContainer;
        public TextMeshProUGUI windowTitleText;

        public ItemContainer targetItemContainer;

        private void OnEnable()
        {
            // Listeners are registered under containerTitle, and OnDisable removes them under the
            // same key, so the title has to be set before the component is enabled.
            ItemContainerEvents.StartListeningOnOpen(containerTitle, OnOpenWindow);
            ItemContainerEvents.StartListeningOnClose(containerTitle, OnCloseWindow);
            // OnUpdate fires for every container; OnUpdateItemContainer drops events that are not
            // for targetItemContainer.
            ItemContainerEvents.OnUpdate += OnUpdateItemContainer;
        }
        void OnDisable()
        {
            ItemContainerEvents.StopListeningOnOpen(containerTitle, OnOpenWindow);
            ItemContainerEvents.StopListeningOnClose(containerTitle, OnCloseWindow);
            ItemContainerEvents.OnUpdate -= OnUpdateItemContainer;
        }
                    
        void Start()
        {
            InstantiateItemSlots();
        }

        /// <summary>
        /// Each prefab instance is searched with GetComponentInChildren. An instance without an
        /// ItemSlotUi is logged and skipped, but the object stays under slotsContainer, so
        /// itemSlots can end up shorter than itemSlotCount.
        /// </summary>
        void InstantiateItemSlots ()
        {
            if (generateSlots == false)
                return;

            for (int i = 0; i < itemSlotCount; i++)
            {
                ItemSlotUi itemSlotUIComponent = Instantiate(itemSlotPrefab, slotsContainer).GetComponentInChildren<ItemSlotUi> ();
                if (itemSlotUIComponent == null)
                {
                    Debug.LogError ("ItemSlotPrefab GameObject is missing a ItemSlotUi component");
                    continue;
                }

                itemSlots.Add (itemSlotUIComponent);
            }
        }

        /// <summary>
        /// Empties every slot by giving it a null itemRef, which UpdateItemSlots then uses to find
        /// free slots. With showValueText, the index label is 1-based: slot 0 shows "1", slot 15
        /// shows "16".
        /// </summary>
        void ResetItemSlots ()
        {
            for (int i = 0; i < itemSlots.Count; i++)
            {
                string value = "";
                if (showValueText)
                    value = (i + 1).ToString();

                itemSlots[i].Setup(null, targetItemContainer, this, true, showPrice, value);
            }
        }

        public void SetWindowTitle (string title)
        {
            if (windowTitleText == null)
                return;

            windowTitleText.text = title;
        }

        /// <summary>
        /// For each item it picks the first slot whose itemRef is null. Setup then assigns the
        /// item, so the next search moves on to the next slot. This depends on ResetItemSlots
        /// running first. For example, 3 items and 16 slots fill slots 0 to 2 with labels 1 to 3
        /// and leave the rest empty. Items beyond the last slot are not shown.
        /// </summary>
        void UpdateItemSlots ()
        {
            List<ItemRef> itemList = targetItemContainer.ItemList;
            if (itemList == null)
                Debug.LogError("Missing itemList in ItemContainerUI");
            for (int i = 0; i < itemList.Count; i++)
            {
                ItemSlotUi slot = null;

                for (int j = 0; j < itemSlots.Count; j++)
                {
                    if (itemSlots[j].itemRef == null)
                    {
                        slot = itemSlots[j];
                        break;
                    }
                }

                string value = "";
                if (showValueText)
                    value = (i + 1).ToString();

                if (slot != null)
                    slot.Setup(itemList[i], targetItemContainer, this, true, showPrice, value);
            }
        }

        /// <summary>
        /// If the panel is already active, only targetItemContainer changes. The slots and title
        /// are redrawn at the next update event for that container.
        /// </summary>
        void OnOpenWindow (ItemContainer itemContainer)
        {
            if (itemContainer == null)
            {
                Debug.LogError("EventOpenItemContainer contains no reference to target itemContainer");
                return;
            }

            targetItemContainer = itemContainer;

            if (itemContainerPanel.activeSelf == false)
            {
                ResetItemSlots ();
                UpdateItemSlots ();
                SetWindowTitle (itemContainer.title);
                itemContainerPanel.SetActive(true);

                // Passing true includes inactive children, so animator objects switched off by an
                // earlier close are switched back on.
                UiAnimator[] animators = itemContainerPanel.GetComponentsInChildren<UiAnimator>(true);
                foreach (UiAnimator animator in animators)
                {
                    animator.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// With its own animator the panel is not deactivated here; hiding is left to
        /// UiAnimator.Disable. Without one, the panel is switched off directly.
        /// </summary>
        void OnCloseWindow ()
        {
            // GetComponentsInChildren also searches the panel object itself, so the panel's own
            // UiAnimator, when active, is in animators as well. Without the true flag, inactive
            // children are left out.
            UiAnimator uiAnimator = itemContainerPanel.GetComponent<UiAnimator> ();
            UiAnimator[] animators = itemContainerPanel.GetComponentsInChildren <UiAnimator> ();
            
            // When only children carry animators, the panel is deactivated right away and each
            // child animator's Disable is still called.
            if ((animators.Length > 0) || (uiAnimator != null))
            {                
                if (uiAnimator != null)
                    uiAnimator.Disable();
                else
                    itemContainerPanel.SetActive(false);

                foreach (UiAnimator animator in animators)
                {
                    animator.Disable();
                }
            }
            else
                itemContainerPanel.SetActive(false);
        }

        /// <summary>
        /// Redraws through the same clear-then-fill sequence that OnOpenWindow uses, and only for
        /// the bound container.
        /// </summary>
        void OnUpdateItemContainer (ItemContainer itemContainer) 
        {
            if (itemContainer != targetItemContainer)
                return;

            if (itemContainer == targetItemContainer)
            {
                ResetItemSlots ();
                UpdateItemSlots ();
            }
        }

        /// <summary>
        /// Queues a CloseItemContainerCommand carrying containerTitle, the same key this window
        /// listens on for close events.
        /// </summary>
        public void CloseWindow ()
        {
            CommandInvoker.AddCommand(new CloseItemContainerCommand(containerTitle));
        }
    }
}
