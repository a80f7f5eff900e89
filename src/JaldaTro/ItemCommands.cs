using System.Reflection;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Opens the container window listening under the title, showing the given container.
    /// </summary>
    public class OpenItemContainerCommand : ICommand
    {
        private string title;
        private ItemContainer itemContainer;

        public OpenItemContainerCommand(string title, ItemContainer itemContainer)
        {
            this.title = title;
            this.itemContainer = itemContainer;
        }

        public void Execute()
        {
            ItemContainerEvents.Open(title, itemContainer);
        }
    }

    public class CloseItemContainerCommand : ICommand
    {
        private string title;

        public CloseItemContainerCommand(string title)
        {
            this.title = title;
        }

        public void Execute()
        {
            ItemContainerEvents.Close(title);
        }
    }

    /// <summary>
    /// Takes the item out of the container (if it is still there) and puts it in the world at the
    /// container's position as a WorldItem of the item's prefab.
    /// </summary>
    public class DropItemCommand : ICommand
    {
        private ItemContainer itemContainer;
        private ItemRef itemRef;

        public DropItemCommand(ItemContainer itemContainer, ItemRef itemRef)
        {
            this.itemContainer = itemContainer;
            this.itemRef = itemRef;
        }

        public void Execute()
        {
            if (itemContainer.ItemList.Remove(itemRef))
            {
                ItemContainerEvents.Update(itemContainer);
            }

            Transform origin = itemContainer.transform;
            GameObject droppedObject = Object.Instantiate(itemRef.item.prefab, origin.position, origin.rotation);
            WorldItem worldItem = droppedObject.GetComponent<WorldItem>();
            if (worldItem == null)
            {
                worldItem = droppedObject.AddComponent<WorldItem>();
            }
            worldItem.itemName = itemRef.item.title;
            worldItem.quantity = itemRef.quantity;
            worldItem.lastUsed = itemRef.lastUsed;

            ItemFirearmRef firearmRef = itemRef as ItemFirearmRef;
            if (firearmRef != null && firearmRef.ammoType != null)
            {
                worldItem.itemAmmoName = firearmRef.ammoType.title;
                worldItem.ammoQuantity = firearmRef.ammo;
            }
        }
    }

    /// <summary>
    /// Moves a world item into the toolbelt, or into the character's container when no toolbelt is
    /// given, and removes it from the world. A firearm keeps its loaded ammo.
    /// </summary>
    public class PickupItemCommand : ICommand
    {
        private CharacterController character;
        private WorldItem worldItem;
        private ItemContainer toolbelt;

        public PickupItemCommand(CharacterController character, WorldItem worldItem, ItemContainer toolbelt)
        {
            this.character = character;
            this.worldItem = worldItem;
            this.toolbelt = toolbelt;
        }

        public void Execute()
        {
            ItemBase item = ItemLibrary.GetItemByName(worldItem.itemName);
            ItemRef itemRef;
            if (item.category == ItemType.firearm)
            {
                ItemBaseAmmo ammoType = ItemLibrary.GetItemByName(worldItem.itemAmmoName) as ItemBaseAmmo;
                if (ammoType == null)
                {
                    ammoType = ((ItemBaseFirearm)item).ammoType;
                }
                itemRef = new ItemFirearmRef(item, worldItem.quantity, ammoType, worldItem.ammoQuantity, 0, worldItem.lastUsed);
            }
            else
            {
                itemRef = new ItemRef(item, worldItem.quantity, worldItem.lastUsed);
            }

            ItemContainer itemContainer = toolbelt != null ? toolbelt : character.GetComponent<ItemContainer>();
            itemContainer.AddItem(itemRef);
            Object.Destroy(worldItem.gameObject);
        }
    }

    /// <summary>
    /// Uses one of an instant-effect item: a copy of its status effect starts on the container
    /// owner's StatusEffectsController, the cooldown restarts and the quantity drops by one.
    /// </summary>
    public class UseInstantEffectItemCommand : ICommand
    {
        private static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private ItemContainer itemContainer;
        private ItemRef itemRef;

        public UseInstantEffectItemCommand(ItemContainer itemContainer, ItemRef itemRef)
        {
            this.itemContainer = itemContainer;
            this.itemRef = itemRef;
        }

        public void Execute()
        {
            ItemBaseInstantEffect item = (ItemBaseInstantEffect)itemRef.item;
            // The asset's effect is a template: each use runs its own copy.
            IStatusEffect statusEffect = (IStatusEffect)memberwiseClone.Invoke(item.statusEffect, null);
            itemContainer.GetComponentInParent<StatusEffectsController>().Add(statusEffect);

            itemRef.lastUsed = 0;
            itemContainer.RemoveItem(new ItemRef(item, 1));
        }
    }

    /// <summary>
    /// Places an object (the character's root) at a position and rotation, moving its NavMeshAgent
    /// with it.
    /// </summary>
    public class ObjectChangePositionCommand : ICommand
    {
        private GameObject obj;
        private Vector3 position;
        private Quaternion rotation;

        public ObjectChangePositionCommand(GameObject obj, Vector3 position, Quaternion rotation)
        {
            this.obj = obj;
            this.position = position;
            this.rotation = rotation;
        }

        public void Execute()
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            UnityEngine.AI.NavMeshAgent agent = obj.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
            if (agent != null && agent.enabled)
            {
                agent.Warp(agent.transform.position);
            }
        }
    }
}
