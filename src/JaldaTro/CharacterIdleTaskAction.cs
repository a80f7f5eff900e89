/*
 * Node task that queues a cancel of all the character's actions and ends in success immediately.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterIdleTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;

        protected override void OnExecute()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(character.value));
            EndAction(true);
        }
    }
}
