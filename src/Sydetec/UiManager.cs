/*
 * Central access point for the game's UI panels and Fungus dialogs, reached through a static
 * instance set in Awake. Awake only logs each missing reference. Start then puts the UI into its
 * opening state, with menus and trading panels hidden and the toolbelt shown. Most Show and Hide
 * methods toggle one panel and skip it when its reference is null. A few also drive controllers:
 * the buy and sell panels shut each other, hiding the sell panel returns items through barterUi,
 * and the context menu is set up or cleared along with its panel.
 */
using UnityEngine;
using Fungus;

namespace Sydetec
{
    public class UiManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake with no check, so a second UiManager replaces the first as the
        /// instance.
        /// </summary>
        public static UiManager instance;
        /// <summary> Every canvas the screen-recording tools hide and show together. </summary>
        public Canvas[] uiCanvas;
        public InventoryUi inventoryUi;
        public BarterUi barterUi;
        public CursorController cursorController;
        public UiBarChartManager barChartManager;
        public TooltipController tooltipController;
        public ContextMenu contextMenuController;

        public Canvas inGameMenu;
        public GameObject inventory;
        public GameObject toolbelt;
        public GameObject tooltip;
        public GameObject buyItems;
        public GameObject sellItems;
        public GameObject contextMenu;
        public GameObject activityMessages;
        public SayDialog sayDialog;
        public SayDialog thinkDialog;
        public SayDialog slideshowDialog;
        public MenuDialog menuDialog;

        /// <summary>
        /// A missing reference is reported but Awake carries on. Later direct calls on barterUi,
        /// contextMenuController or the dialogs would then throw NullReferenceException.
        /// </summary>
        void Awake()
        {
            instance = this;
            if (inventoryUi == null)
            {
                Debug.LogError("inventoryUi is not set in UiManager");
            }
            if (barterUi == null)
            {
                Debug.LogError("barterUi is not set in UiManager");
            }
            if (cursorController == null)
            {
                Debug.LogError("CursosrController is not set in UiManager");
            }
            if (barChartManager == null)
            {
                Debug.LogError("barChartManager is not set in UiManager");
            }
            if (tooltipController == null)
            {
                Debug.LogError("tooltipController is not set in UiManager");
            }
            if (contextMenuController == null)
            {
                Debug.LogError("contextMenuController is not set in UiManager");
            }
            if (inGameMenu == null)
            {
                Debug.LogError("CanvasInGameMenu is not set in UiManager");
            }
            if (inventory == null)
            {
                Debug.LogError("InventoryUi Panel GameObject is not set in UiManager");
            }
            if (toolbelt == null)
            {
                Debug.LogError("ToolbeltUi Panel GameObject is not set in UiManager");
            }
            if (tooltip == null)
            {
                Debug.LogError("TooltipUi Panel GameObject is not set in UiManager");
            }
            if (buyItems == null)
            {
                Debug.LogError("buyItems Panel GameObject is not set in UiManager");
            }
            if (sellItems == null)
            {
                Debug.LogError("sellItems Panel GameObject is not set in UiManager");
            }
            if (contextMenu == null)
            {
                Debug.LogError("contextMenu Panel GameObject is not set in UiManager");
            }
            if (activityMessages == null)
            {
                Debug.LogError("activityMessages Panel GameObject is not set in UiManager");
            }

            if (sayDialog == null)
            {
                Debug.LogError("sayDialog is not set in UiManager");
            }
            if (thinkDialog == null)
            {
                Debug.LogError("thinkDialog is not set in UiManager");
            }
            if (slideshowDialog == null)
            {
                Debug.LogError("slideshowDialog is not set in UiManager");
            }
            if (menuDialog == null)
            {
                Debug.LogError("menuDialog is not set in UiManager");
            }
        }

        void Start()
        {
            // HideMenus reaches contextMenuController.Clear and HideSellItems reaches barterUi, so
            // both must be assigned before Start runs.
            HideMenus();
            ShowToolbelt();
            HideBuyItems();
            HideSellItems();
        }

        public void HideMenus()
        {
            HideInGameMenu();
            HideInventory();
            HideTooltip();
            HideContextMenu();
        }

        public void ShowInGameMenu()
        {
            // The inventory is closed first, so opening the in-game menu through this method never
            // leaves both showing.
            HideInventory();

            if (inGameMenu != null)
            {
                inGameMenu.gameObject.SetActive(true);
            }
        }

        public void HideInGameMenu()
        {
            if (inGameMenu != null)
            {
                inGameMenu.gameObject.SetActive(false);
            }
        }

        public void ShowInventory()
        {
            if (inventory != null)
            {
                inventory.gameObject.SetActive(true);
            }
            // This log runs even when no inventory panel is set.
            Debug.Log("Opening Inventory");
        }

        public void HideInventory()
        {
            if (inventory != null)
            {
                inventory.gameObject.SetActive(false);
            }
            Debug.Log("Closing Inventory");
        }

        /// <summary>
        /// With no inventory panel set, the toggle does nothing at all, not even log.
        /// </summary>
        public void ToogleInventory()
        {
            if (inventory != null)
            {
                if (inventory.activeSelf)
                {
                    HideInventory();
                }
                else
                {
                    ShowInventory();
                }
            }
        }

        public void ShowToolbelt()
        {
            if (toolbelt != null)
            {
                toolbelt.SetActive(true);
            }
        }

        public void HideToolbelt()
        {
            if (toolbelt != null)
            {
                toolbelt.SetActive(false);
            }
        }

        public void ShowTooltip()
        {
            if (tooltip != null)
            {
                tooltip.SetActive(true);
            }
        }

        public void HideTooltip()
        {
            if (tooltip != null)
            {
                tooltip.SetActive(false);
            }
        }

        public void ShowBuyItems()
        {
            // Hiding the sell panel first returns any items offered for sale to the inventory
            // before the buy panel is set up.
            HideSellItems();
            if (buyItems != null)
            {
                buyItems.SetActive(true);
            }
            // The buy panel is filled only after it has been activated.
            barterUi.SetupBuyPanel();
        }

        public void HideBuyItems()
        {
            if (buyItems != null)
            {
                buyItems.SetActive(false);
            }
        }

        public void ShowSellItems()
        {
            // Switching to selling only closes the buy panel; hiding the buy panel has no barter
            // side effects.
            HideBuyItems();
            if (sellItems != null)
            {
                sellItems.SetActive(true);
            }
        }

        public void HideSellItems()
        {
            // Items go back to the inventory before the panel is hidden and even when sellItems is
            // null, so every call, including the one from Start, reaches barterUi.
            barterUi.PutItemsBackInInventory();
            if (sellItems != null)
            {
                sellItems.SetActive(false);
            }
        }

        public void ShowContextMenu()
        {
            if (contextMenu != null)
            {
                contextMenu.SetActive(true);
            }
            // The controller is set up after its panel becomes active. On hide, it is cleared
            // whether or not the panel exists.
            contextMenuController.Setup();
        }

        public void HideContextMenu()
        {
            if (contextMenu != null)
            {
                contextMenu.SetActive(false);
            }
            contextMenuController.Clear();
        }

        public void ShowActivityMessages()
        {
            if (activityMessages != null)
            {
                activityMessages.SetActive(true);
            }
        }

        public void HideActivityMessages()
        {
            if (activityMessages != null)
            {
                activityMessages.SetActive(false);
            }
        }

        public void ActionResumeGame()
        {
            Debug.Log("Resuming game.");
            HideMenus();
            GameManager.instance.PauseGame();
        }

        /// <summary>
        /// Application.Quit has no effect while running in the Unity editor.
        /// </summary>
        public void ActionQuitApplication()
        {
            Debug.Log("Quitting application");
            Application.Quit();
        }

        /// <summary>
        /// This only hides the menus; no scene is loaded in this method.
        /// </summary>
        public void ActionQuitToMainMenu()
        {
            Debug.Log("Quiting game to main menu");
            HideMenus();
        }

        /// <summary>
        /// Maps a dialog type to its SayDialog. A value with no matching case returns null, and the
        /// MenuDialog cannot be reached through this method.
        /// </summary>
        public SayDialog GetDialog(DialogUiType dialogType)
        {
            switch(dialogType)
            {
                case DialogUiType.Say:
                    return sayDialog;
                case DialogUiType.Think:
                    return thinkDialog;
                case DialogUiType.Slideshow:
                    return slideshowDialog;
            }
            return null;
        }

        /// <summary>
        /// Only the say and think dialogs count here; the slideshow dialog does not.
        /// TooltipController uses this result to choose its anchor.
        /// </summary>
        public bool InDialog()
        {
            if (sayDialog.gameObject.activeSelf)
            {
                return true;
            }
            if (thinkDialog.gameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
    }
}
