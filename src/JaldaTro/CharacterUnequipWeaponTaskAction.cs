/*
 * Queues an unequip command for the character and reports success at once, without waiting for the
 * command to run, so the next task can start before the item is put away.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterUnequipWeaponTaskAction : ActionTask
    {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<CharacterController> character;

        protected override string info
        {
            get
            {
                return "Unequip Weapon";
            }
        }

        protected override void OnExecute()
        {
            CommandInvoker.AddCommand(new UnequipItemCommand(character.value));
            EndAction(true);
        }
    }
}
