/*
 * Node task that queues an equip command for the item reference on the character and ends in
 * success at once, without waiting for the equip to finish.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterEquipWeaponTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly, RequiredField]
        public BBParameter<ItemRef> itemRef;

        protected override void OnExecute()
        {
            CommandInvoker.AddCommand(new EquipItemCommand(itemRef.value, character.value));
            EndAction(true);
        }
    }
}
