/*
 * Empties a character's item container after its death. It subscribes to the shared
 * DamageEvents.OnDeath only while enabled and reacts only when the event names its own
 * damageController. Each step takes the first item and chooses a rule by category; an item titled
 * "Old Dollars" in the default branch uses moneyRule. The rule then either discards the item,
 * queues a world drop with dropItemProbability, or hands it to the hero with
 * rewardPlayerProbability. Steps repeat through a Timer coroutine until the list is empty.
 */
using JaldaTro.MaxRaider;
using UnityEngine;

namespace JaldaTro
{
    public class DropItemsOnDeath : MonoBehaviour
    {
        public ItemContainer itemContainer;
        public DamageController damageController;
        /// <summary>
        /// firearmsRule and handWeaponsRule have no initializer, so they take the enum's zero value
        /// unless set in the inspector.
        /// </summary>
        public ItemDropRule firearmsRule, handWeaponsRule, ammoRule = ItemDropRule.DropItem , moneyRule = ItemDropRule.RewardPlayer, usableItemsRule = ItemDropRule.DropItem, miscItemsRule = ItemDropRule.DropItem;

        /// <summary>
        /// Both probabilities are percentages compared with one roll from 1 to 100 per item.
        /// </summary>
        [Range (0,100)]
        public int dropItemProbability = 100;
        [Range (0,100)]
        public int rewardPlayerProbability = 100;

        /// <summary>
        /// Set only when the hero is the killer, and never cleared afterwards.
        /// </summary>
        CharacterController playerCharacter;

        void OnEnable ()
        {
            DamageEvents.OnDeath += DropItems;
        }

        void OnDisable ()
        {
            DamageEvents.OnDeath -= DropItems;
        }

        void DropItems (DamageController damageController, CharacterController killedBy)
        {
            if (this.damageController == damageController)
            {
                if (killedBy == GameController.instance.heroCharacter)
                playerCharacter = killedBy;

                DropItem ();
            }
        }

        void DropItem ()
        {
            if (itemContainer.ItemList.Count > 0)
            {
                ItemRef itemRef = itemContainer.ItemList[0];

                ItemDropRule itemDropRule;

                // The int Range excludes its maximum, so the roll is 1 to 100. A probability of 70
                // succeeds on rolls 1 to 70; 100 always succeeds and 0 never does.
                int dropChance = Random.Range (1,101);
                
                switch (itemRef.item.category)
                {
                    case ItemType.firearm:
                        itemDropRule = firearmsRule;
                        break;

                    case ItemType.handWeapon:
                        itemDropRule = handWeaponsRule;
                        break;

                    case ItemType.ammo:
                        itemDropRule = ammoRule;
                        break;

                    case ItemType.instantEffect:
                        itemDropRule = usableItemsRule;
                        break;
                        
                    default:
                        // Money is recognised only by an exact title match.
                        if (itemRef.item.title == "Old Dollars")
                            itemDropRule = moneyRule;
                        else
                            itemDropRule = miscItemsRule;
                        break;
                }

                switch (itemDropRule)
                {
                    case ItemDropRule.DoNothing:
                        itemContainer.ItemList.Remove (itemRef);
                        break;

                    case ItemDropRule.DropItem:
                        if (dropChance > dropItemProbability)
                        {
                            itemContainer.ItemList.Remove (itemRef);
                        }
                        else
                        {
                            CommandInvoker.AddCommand(new DropItemCommand(itemContainer, itemRef));
                        }
                        break;

                    case ItemDropRule.RewardPlayer:
                        // When the killer was not the hero, rewarded items are discarded.
                        if (playerCharacter != null)
                        {
                            if (dropChance > rewardPlayerProbability)
                            {
                                itemContainer.ItemList.Remove (itemRef);
                            }
                            else
                            {
                                // The entry is added to the hero and then removed here, so the
                                // same ItemRef object moves containers.
                                playerCharacter.itemContainer.AddItem (itemRef);
                                itemContainer.ItemList.Remove (itemRef);
                            }
                        }
                        else
                        {
                            itemContainer.ItemList.Remove (itemRef);
                        }
                        break;
                }

                // The next item is handled from a coroutine started with Timer.Start and a 0.1
                // delay, so items leave one per step rather than all in one frame.
                StartCoroutine (Timer.Start (0.1f, false, () =>
                {
                    DropItem ();
                }));
            }
        }
    }
}
