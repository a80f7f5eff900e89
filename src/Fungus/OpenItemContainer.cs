/*
 * Opens a barter or inventory panel from a Fungus block. OnEnter maps the container type to a
 * panel name. If no target container is set, it continues without doing anything. Otherwise it
 * sets the buying or selling flag on the TriggerDialogue under the container's root object, queues
 * an OpenItemContainerCommand that carries both the name and the container, and continues at once.
 * GetSummary repeats the name mapping for the editor label.
 */
using UnityEngine;
using JaldaTro;

namespace Fungus
{
    [CommandInfo("Barter",
                "Open Item Container",
                "Open a ItemContainer for transfering items")]
    [AddComponentMenu("")]
    public class OpenItemContainer : Command
    {
        /// <summary>
        /// BuyItems and SellItems also raise a TriggerDialogue flag. PlayerInventory and Toolbelt
        /// only pick the panel name.
        /// </summary>
        [SerializeField] protected ItemContainerType itemContainerType = default;
        /// <summary>
        /// Passed on to the queued command, and its root transform is searched for the
        /// TriggerDialogue. When it is null, the command does nothing.
        /// </summary>
        [SerializeField] protected ItemContainer targetItemContainer = default;

        public override void OnEnter()
        {
            string itemContainerName = "";
            // A type with no case here leaves the name empty; GetSummary uses the same mapping.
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

            // Without a container, nothing is opened and the block goes on past this command.
            if(targetItemContainer == null)
            {
                Continue();
                return;
            }

            // GetComponentInChildren searches every object under the root, so the trigger need not
            // sit on the container itself.
            var triggerDialogue = targetItemContainer.transform.root.GetComponentInChildren<TriggerDialogue>();
            if (triggerDialogue != null)
            {
                // At most one flag is set per run; the other is left as it was.
                if (itemContainerType == ItemContainerType.BuyItems)
                {
                    triggerDialogue.isBuying = true;
                }
                else if (itemContainerType == ItemContainerType.SellItems)
                {
                    triggerDialogue.isSelling = true;
                }

            }

            // Unlike closing, opening needs the container object as well as the name. Continue
            // follows immediately, so the block does not wait for the panel.
            CommandInvoker.AddCommand(new OpenItemContainerCommand(itemContainerName, targetItemContainer));
            Continue();
        }

        /// <summary>
        /// For example, BuyItems gives "Open Buy Items Panel".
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
            return "Open " + itemContainerName + " Panel";
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
