/*
 * Registers two Quantum Console commands that return rich-text strings. item-get puts a named item
 * from ItemLibrary into the hero's ItemContainer, and item-list prints every library title. Colors
 * come from the console theme when both the console and a theme exist; with a console but no
 * theme, every color is white.
 */
using System.Text;
using JaldaTro.MaxRaider;
using QFSW.QC;
using QFSW.QC.Utilities;
using UnityEngine;

namespace JaldaTro
{
    public class ItemConsoleCommands : MonoBehaviour
    {
        /// <summary>
        /// A StringBuilder pool shared across item-list calls; each builder is cleared before use
        /// and released after ToString.
        /// </summary>
        private static readonly Pool<StringBuilder> _builderPool = new Pool<StringBuilder>();

        [Command("item-get")]
        private static string GetItem(string itemName, int quantity = 1)
        {
            QuantumConsole console = QuantumConsole.Instance;

            Color successColor = Color.green;
            Color errorColor = Color.red;
            Color infoColor = Color.blue;

            if (console != null)
            {
                QuantumTheme theme = console.GetTheme();
                successColor = theme ? theme.SuccessColor : Color.white;
                errorColor = theme ? theme.ErrorColor : Color.white;
                infoColor = theme ? theme.CommandLogColor : Color.white;
            }

            // This assumes GameController.instance.heroCharacter is set; only a missing
            // ItemContainer on the hero is reported as an error.
            ItemContainer playerInventory = GameController.instance.heroCharacter.GetComponent<ItemContainer>();

            if (playerInventory == null)
                return ColorExtensions.ColorText("Could not find player's inventory", errorColor);

            ItemBase item = ItemLibrary.GetItemByName(itemName);

            if (item == null)
                return ColorExtensions.ColorText("Item " + '"' + itemName + '"' + " could not be found!", errorColor);

            // For firearms, quantity fills the argument where ConcludePurchase passes
            // ammoCapacity, so one gun is added. For example, "item-get Rifle 30" adds one rifle
            // and reports 30x of its ammo type.
            if (item.category == ItemType.firearm)
            {
                ItemBaseFirearm itemFirearm = (ItemBaseFirearm) item;

                ItemFirearmRef firearmRef = new ItemFirearmRef(item, 1, itemFirearm.ammoType, quantity, 0, 0);

                playerInventory.AddItem(firearmRef);

                return "Added " + ColorExtensions.ColorText(itemName, successColor) + " and " + ColorExtensions.ColorText(quantity.ToString() + "x ", infoColor) + ColorExtensions.ColorText(itemFirearm.ammoType.title, successColor) + " to player inventory.";
            }

            // Other items are added as one ItemRef of the requested quantity, which merges into an
            // existing entry only if the item is stackable.
            ItemRef itemRef = new ItemRef(item, quantity, 1000);

            playerInventory.AddItem(itemRef);

            return "Added " + ColorExtensions.ColorText(quantity.ToString() + "x", infoColor) + " " + ColorExtensions.ColorText(itemName, successColor) + " to player inventory.";
        }

        [Command("item-list")]
        private static string ListItems()
        {
            QuantumConsole console = QuantumConsole.Instance;

            Color successColor = Color.green;

            if (console != null)
            {
                QuantumTheme theme = console.GetTheme();
                successColor = theme ? theme.SuccessColor : Color.white;
            }

            StringBuilder builder = _builderPool.GetObject();
            builder.Clear();

            // Separators go only between titles, so two items give "A, B" and an empty library
            // gives an empty string.
            for (int i = 0; i < ItemLibrary.itemList.Count; i++)
            {
                string itemText = ItemLibrary.itemList[i].title.ColorText(successColor);

                builder.Append(itemText);

                if (i < ItemLibrary.itemList.Count - 1)
                    builder.Append(", ");
            }

            string result = builder.ToString();
            _builderPool.Release(builder);
            return result;
        }
    }
}
