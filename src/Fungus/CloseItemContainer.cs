/*
 * Closes a barter or inventory panel from a Fungus block. OnEnter turns the chosen container type
 * into a panel name. It clears the buying or selling flag on the TriggerDialogue found under the
 * target container's root object. It then queues a CloseItemContainerCommand with CommandInvoker
 * and continues the block at once. GetSummary uses the same name mapping for the editor label.
 */
using UnityEngine;
using JaldaTro;

namespace Fungus
{
    [CommandInfo("Barter",
                "Close Item Container",
                "Close a ItemContainer")]
    [AddComponentMenu("")]
    public class CloseItemContainer : Command
    {
        /// <summary>
        /// Chooses both the panel name that is sent and which TriggerDialogue flag is cleared. Only
        /// BuyItems and SellItems touch a flag; PlayerInventory and Toolbelt only send a name.
        /// </summary>
        [SerializeField] protected ItemContainerType itemContainerType = default;
        /// <summary>
        /// Used only to reach its root transform, which is searched for the TriggerDialogue.
        /// </summary>
        [SerializeField] protected ItemContainer targetItemContainer = default;

        public override void OnEnter()
        {
            string itemContainerName = "";
            // The same mapping appears in GetSummary. A type with no case here sends an empty
            // name.
            switch (itemContainerType)
            {
                case ItemContainerType.BuyItems:
                    itemContainerName = "Buy Items";
                    break;
                case ItemContainerType.SellItems:
                    itemContainerName = "Sell Items";
                    break;
                case ItemContainerType.PlayerInventory:
                    itemContainerName = "Inventory";
                    break;
                case ItemContainerType.Toolbelt:
                    itemContainerName = "Toolbelt";
                    break;
                default:
                    break;
            }
            var flowchart = GetFlowchart();

            // GetComponentInChildren searches the whole hierarchy under the root, so the dialogue
            // trigger may sit anywhere in the container's top-level object, not only on the
            // container itself.
            var triggerDialogue = targetItemContainer.transform.root.GetComponentInChildren<TriggerDialogue>();
            if (triggerDialogue != null)
            {
                if (itemContainerType == ItemContainerType.BuyItems)
                {
                    triggerDialogue.isBuying = false;
                }
                else if (itemContainerType == ItemContainerType.SellItems)
                {
                    triggerDialogue.isSelling = false;
                }
            }

            // The close is queued rather than done here, and Continue follows at once, so the
            // block does not wait for the panel to close.
            CommandInvoker.AddCommand(new CloseItemContainerCommand(itemContainerName));
            Continue();
        }

        /// <summary>
        /// Mirrors OnEnter's mapping so the editor label matches what runs; for example, SellItems
        /// gives "Close Sell Items Panel".
        /// </summary>
        public override string GetSummary()
        {
            string itemContainerName = "";
            switch (itemContainerType)
            {
                case ItemContainerType.BuyItems:
                    itemContainerName = "Buy Items";
                    break;
                case ItemContainerType.SellItems:
                    itemContainerName = "Sell Items";
                    break;
                case ItemContainerType.PlayerInventory:
                    itemContainerName = "Inventory";
                    break;
                case ItemContainerType.Toolbelt:
                    itemContainerName = "Toolbelt";
                    break;
                default:
                    break;
            }
            return "Close " + itemContainerName + " Panel";
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
