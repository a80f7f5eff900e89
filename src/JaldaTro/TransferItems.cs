/*
 * Moves items from one ItemContainer to another by category. This happens on Start when onStart is
 * set, and again every frame while the source inventory is not empty. Flags choose which
 * categories move. Among all other categories, only the item titled "Old Dollars" moves, and only
 * when transferMoney is set.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class TransferItems : MonoBehaviour
    {        
        public ItemContainer sourceItemContainer;
        public ItemContainer targetItemContainer;

        public bool onStart = true;
        public bool transferFirearms = true;
        public bool transferHandWeapons = true;
        public bool transferInstantEffect = true;
        public bool transferAmmo;
        public bool transferMoney;

        void Start ()
        {
            if (onStart)
            {
                Transfer();
            }            
        }

        /// <summary>
        /// Runs whatever onStart says. Items filtered out stay in the source, so Transfer keeps
        /// running every frame while any remain.
        /// </summary>
        void Update ()
        {
            if (sourceItemContainer.inventory.Count > 0)
            {
                Transfer();
            }            
        }

        public void Transfer ()
        {
            for (int i = 0; i < sourceItemContainer.inventory.Count; i++)
            {
                ItemRef itemRef = sourceItemContainer.inventory[i];
                if (itemRef == null)
                    continue;

                // A continue inside the switch skips to the next inventory entry; here it has the
                // same effect as break.
                switch (itemRef.item.category)
                {
                    case ItemType.firearm:
                        if (transferFirearms == false)
                            continue;

                        TransferItem(itemRef);
                        break;

                    case ItemType.handWeapon:
                        if (transferHandWeapons == false)
                            continue;

                        TransferItem(itemRef);
                        break;

                    case ItemType.instantEffect:
                        if (transferInstantEffect == false)
                            continue;

                        TransferItem(itemRef);
                        break;

                    case ItemType.ammo:
                        if (transferAmmo == false)
                            continue;

                        TransferItem(itemRef);
                        break;

                    // Covers every category not listed above; only the "Old Dollars" item moves,
                    // and only with transferMoney.
                    default:
                        if (transferMoney)
                        {
                            if (itemRef.item.title == "Old Dollars")
                                TransferItem(itemRef);
                        }
                            
                        break;
                }
            }
        }

        /// <summary>
        /// The item is added to the target before it is removed from the source.
        /// </summary>
        void TransferItem (ItemRef itemRef)
        {
            targetItemContainer.AddItem(itemRef);
            sourceItemContainer.RemoveItem(itemRef);
        }
    }
    
}
