using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    // This task will be responsible for canceling previous commands an AI had which are persistent ones, even invokes, like running or strafing,
    // as we want idle to be free entire time. Running and strafing are persistent until canceled or until something forces their animation changes.
    
    [Category("JaldaTro")]
    public class CharacterCancelActionsTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;

        protected override string info {
            get { return "Cancel Actions"; }
        }

        protected override void OnExecute()
        {
            // Ends with failure when no character is bound, instead of queuing a command for
            // nothing.
            if(!character.value) {EndAction(false); return;}

            CommandInvoker.AddCommand(new CancelAtionsCommand(character.value));
            EndAction(true);
        }
    }
}
