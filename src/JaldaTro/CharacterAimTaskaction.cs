/*
 * Node task that queues a turn toward the target's position and then an aim command at the target,
 * ending in success. With a missing or destroyed target it ends in failure without queuing
 * anything.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterAimTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly, RequiredField]
        public BBParameter<Transform> target;

        protected override string info {
            get { return "Aim at Target"; }
        }

        protected override void OnExecute()
        {
            if(!target.value) {EndAction(false); return;}
            
            // Lets aim at the target:
            CommandInvoker.AddCommand(new TurnCommand(character.value, target.value.position));
            CommandInvoker.AddCommand(new CharacterAimCommand(character.value, target.value));
            EndAction(true);
        }
    }
}
