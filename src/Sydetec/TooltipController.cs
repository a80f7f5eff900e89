/*
 * Fills in and places the single item tooltip panel. Setup stores the item and picks one of three
 * anchors, based on whether the inventory is open and whether a say or think dialog is showing. It
 * then fills the image, title and description and turns on the stat rows that suit the item's
 * category. While tooltipsEnabled is false, LateUpdate keeps the panel switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class TooltipController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake with no check, so the last TooltipController to wake becomes the instance.
        /// </summary>
        public static TooltipController instance;
        private bool tooltipsEnabled = true;
        public Item item;

        public TextMeshProUGUI titleText;
        public Image itemImage;

        public Transform tooltipPosition1;
        public Transform tooltipPosition2;
        public Transform tooltipPosition3;

        public GameObject dataPanel;

        public GameObject damageData;
        public TextMeshProUGUI damageText;
        public GameObject speedData;
        public TextMeshProUGUI speedText;
        public GameObject reloadData;
        public TextMeshProUGUI reloadText;
        public GameObject valueData;
        public TextMeshProUGUI valueText;

        public GameObject descriptionPanel;
        public TextMeshProUGUI descriptionText;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// While tooltips are disabled a tooltip switched on by a hover is hidden again at once.
        /// </summary>
        void LateUpdate()
        {
            if (!tooltipsEnabled)
            {
                gameObject.SetActive(false);
            }
        }

        public void EnableTooltips()
        {
            tooltipsEnabled = true;
        }

        public void DisableTooltips()
        {
            tooltipsEnabled = false;
            gameObject.SetActive(false);
        }

        public void Setup(Item newItem)
        {
            item = newItem;

            // A null item logs an error and hides the panel before any UI field is touched.
            if (item == null)
            {
                Debug.LogError("TooltipUI has no Item to display!");
                gameObject.SetActive(false);
                return;
            }
            SetupPosition();

            // A missing image only logs an error, so the sprite from the item shown before stays
            // on screen.
            if (item.image != null)
            {
                itemImage.sprite = item.image;
            } else
            {
                Debug.LogError("Item '" + item.name + "' has no image!");
            }
            titleText.text = item.name;
            // The check compares against the empty string only. A null description is not equal to
            // "", so it takes this branch and is assigned as the text.
            if (item.description != "")
            {
                descriptionPanel.SetActive(true);
                descriptionText.text = item.description;
            } else
            {
                descriptionPanel.SetActive(false);
                Debug.LogError("Item '" + item.name + "' has no description!");
            }

            // The consumable and trap handlers are empty, so for those items the stat rows and
            // data panel keep whatever state the previous Setup left them in.
            switch (item.category)
            {
                case ItemType.simple:
                    SetupSimple();
                    break;
                case ItemType.weapon:
                    SetupWeapon();
                    break;
                case ItemType.consumable:
                    SetupConsumable();
                    break;
                case ItemType.trap:
                    SetupTrap();
                    break;
            }
        }

        /// <summary>
        /// Anchor 1 is used while the inventory panel is closed. With the inventory open, anchor 3
        /// is used during a say or think dialog and anchor 2 otherwise. Only x and y are copied; z
        /// is set to 0.
        /// </summary>
        void SetupPosition()
        {
            UiManager uiManager = GameManager.instance.uiManager;
            if (!uiManager.inventory.activeSelf)
            {
                transform.position = new Vector3(tooltipPosition1.position.x, tooltipPosition1.position.y, 0);
            }
            else
            {
                if (uiManager.InDialog())
                {
                    transform.position = new Vector3(tooltipPosition3.position.x, tooltipPosition3.position.y, 0);
                }
                else
                {
                    transform.position = new Vector3(tooltipPosition2.position.x, tooltipPosition2.position.y, 0);
                }
            }
        }

        void SetupSimple()
        {
            damageData.SetActive(false);
            speedData.SetActive(false);
            reloadData.SetActive(false);
            valueData.SetActive(false);
            dataPanel.SetActive(false);
        }

        void SetupWeapon()
        {
            // This cast throws InvalidCastException if an item marked as a weapon is not an
            // ItemWeapon.
            ItemWeapon weapon = (ItemWeapon)item;
            damageData.SetActive(true);
            speedData.SetActive(true);
            reloadData.SetActive(true);
            valueData.SetActive(true);
            dataPanel.SetActive(true);
            // For example, damage 25, firingSpeed 0.5, reloadSpeed 2 and value 100 show as "25
            // HP", "0.5s", "2s" and "$100".
            damageText.text = weapon.damage.ToString() + " HP";
            speedText.text = weapon.firingSpeed.ToString() + "s";
            reloadText.text = weapon.reloadSpeed.ToString() + "s";
            valueText.text = "$" + weapon.value.ToString();
        }

        void SetupConsumable()
        {
        }

        void SetupTrap()
        {
        }
    }
}
