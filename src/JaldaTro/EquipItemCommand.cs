using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Puts the item's holdable prefab in the right hand, replacing what is held, and sets the
    /// animator "Mode" to the item's animation mode.
    /// </summary>
    public class EquipItemCommand : ICommand
    {
        private ItemRef itemRef;
        private CharacterController character;

        public EquipItemCommand(ItemRef itemRef, CharacterController character)
        {
            this.itemRef = itemRef;
            this.character = character;
        }

        public void Execute()
        {
            if (character.HasEquipedItem())
            {
                Object.Destroy(character.GetEquipedGameObject());
            }

            ItemBaseHoldable item = (ItemBaseHoldable)itemRef.item;
            // Instantiated under the right hand so the held object follows it.
            GameObject heldObject = Object.Instantiate(item.holdablePrefab, character.rightHand.transform);
            item.Setup(heldObject, 1f);

            character.SetEquipedItem(itemRef);
            character.SetEquipedGameObject(heldObject);

            Firearm firearm = heldObject.GetComponent<Firearm>();
            if (firearm != null)
            {
                firearm.itemFirearmRef = itemRef as ItemFirearmRef;
            }
            DamageEmitter damageEmitter = heldObject.GetComponent<DamageEmitter>();
            ItemBaseHandWeapon handWeapon = item as ItemBaseHandWeapon;
            if (damageEmitter != null)
            {
                damageEmitter.character = character;
                if (handWeapon != null)
                {
                    damageEmitter.damage = handWeapon.damage;
                }
            }

            character.animator.SetInteger("Mode", item.animationMode);
        }
    }
}
