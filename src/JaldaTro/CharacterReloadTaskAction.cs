/*
 * NodeCanvas action that reloads the character's equipped firearm. It fails if the equipped item
 * is not an ItemFirearmRef and succeeds at once when no spare ammo is carried. Otherwise it queues
 * a reload command and waits for the "<unique_name>-ReloadDone" event. The event handler only sets
 * a flag, which OnUpdate turns into success on the task's next update, and OnStop removes the
 * listener however the task ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterReloadTaskAction : ActionTask
    {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<CharacterController> character;
        private bool done;

        protected override string info
        {
            get
            {
                return "Reload Firearm";
            }
        }

        protected override void OnExecute()
        {
            // done is reset on each run, because the same task instance can execute again.
            done = false;
            // An equipped item that is not an ItemFirearmRef gives null and fails the action.
            ItemFirearmRef firearmRef = character.value.GetEquipedItem() as ItemFirearmRef;
            if(firearmRef == null)
            {
                EndAction(false);
                return;
            }

            if(character.value.HasSpareAmmo(firearmRef))
            {
                CommandInvoker.AddCommand(new CharacterReloadFirearmCommand(character.value, firearmRef));
                GenericEvents.StartListening(character.value.unique_name + "-ReloadDone", End);
            }
            else
            {
                EndAction(true);
            }
        }

        protected override void OnUpdate()
        {
            if(done)
            {
                EndAction(true);
            }
        }

        protected override void OnStop()
        {
            GenericEvents.StopListening(character.value.unique_name + "-ReloadDone", End);
        }

        private void End()
        {
            GenericEvents.StopListening(character.value.unique_name + "-ReloadDone", End);
            done = true;
        }
    }
}
