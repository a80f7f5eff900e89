/*
 * Reloading happens in two steps. The command only queues a CharacterReloadFirearmAction on the
 * character's ActionController. The action then adds up frame time, and in End fills the
 * ItemFirearmRef's magazine from the character's own ItemContainer once reloadSpeed seconds have
 * passed.
 */
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Reloads the firearm from the character's container over the weapon's reload time.
    /// </summary>
    public class CharacterReloadFirearmCommand : ICommand
    {
        private CharacterController character;
        private ItemFirearmRef itemFirearmRef;

        public CharacterReloadFirearmCommand(CharacterController character, ItemFirearmRef itemFirearmRef)
        {
            this.character = character;
            this.itemFirearmRef = itemFirearmRef;
        }

        public void Execute()
        {
            character.GetComponent<ActionController>().AddAction(new CharacterReloadFirearmAction(character, itemFirearmRef));
        }
    }

    /// <summary>
    /// Raises "&lt;unique_name&gt;-Reloading"; after reloadSpeed seconds moves ammo of the weapon's
    /// ammo type from the container into the magazine (up to ammoCapacity). It always raises
    /// "&lt;unique_name&gt;-ReloadDone" when it ends, also with no spare ammo or when cancelled.
    /// </summary>
    public class CharacterReloadFirearmAction : IAction
    {
        private CharacterController character;
        private ItemFirearmRef itemFirearmRef;
        private ItemBaseFirearm firearm;
        private float counter;

        public CharacterReloadFirearmAction(CharacterController character, ItemFirearmRef itemFirearmRef)
        {
            this.character = character;
            this.itemFirearmRef = itemFirearmRef;
            // Cast once here, so the ref's item must be an ItemBaseFirearm; any other item throws
            // when the action is built, before it can be queued.
            firearm = (ItemBaseFirearm)itemFirearmRef.item;
        }

        public void Start()
        {
            counter = 0;
            GenericEvents.Trigger(character.unique_name + "-Reloading");
        }

        public void Update()
        {
            counter += Time.deltaTime;
        }

        public void End()
        {
            // End runs both when the timer finishes and when the action is cancelled early; only a
            // finished timer moves ammo, so a cancelled reload leaves magazine and container as
            // they were.
            if (IsDone())
            {
                LoadAmmo();
            }
            GenericEvents.Trigger(character.unique_name + "-ReloadDone");
        }

        public bool IsDone()
        {
            return counter >= firearm.reloadSpeed;
        }

        private void LoadAmmo()
        {
            ItemContainer itemContainer = character.GetComponent<ItemContainer>();
            bool loaded = false;
            // Each pass takes one stack of the firearm's ammo type and moves what fits. For
            // example, with capacity 12, 3 loaded and stacks of 5 and 10, the first pass adds 5 (8
            // loaded) and the second adds min(4, 10) = 4, reaching 12. The loop stops when the
            // magazine is full or GetItem finds none.
            while (itemFirearmRef.ammo < firearm.ammoCapacity)
            {
                ItemRef spareAmmo = itemContainer.GetItem(firearm.ammoType);
                if (spareAmmo == null)
                    break;

                int quantity = Mathf.Min(firearm.ammoCapacity - itemFirearmRef.ammo, spareAmmo.quantity);
                itemFirearmRef.ammo += quantity;
                itemContainer.RemoveItem(new ItemRef(spareAmmo.item, quantity));
                loaded = true;
            }
            // The sound plays only if at least one round moved, so not for an empty container or
            // an already full magazine.
            if (loaded)
            {
                SoundController.EmmitSound(firearm.reloadSound, character.transform.position);
            }
        }
    }
}
