/*
 * NodeCanvas action that makes the character fire the equipped firearm at a blackboard target: one
 * shot on start, then, for automatic guns, a burst timed by firingSpeed. While the target exists,
 * a turn command faces it on each update. A missing target counts as success, while a missing
 * character or a non-firearm equipped item fails the action.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterShootTaskAction : ActionTask
    {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<Transform> target;
        private float waitTime;
        private float counter;
        private ItemBaseFirearm firearm;
        private int burstCount;

        protected override string info
        {
            get
            {
                return "Shoot at Target";
            }
        }

        protected override void OnExecute()
        {
            if(character.value == null)
            {
                EndAction(false);
                return;
            }
            if(target.value == null)
            {
                EndAction(true);
                return;
            }

            if(character.value.GetEquipedItem() == null)
            {
                EndAction(false);
                return;
            }
            // Any other item than a firearm fails the action.
            firearm = character.value.GetEquipedItem().item as ItemBaseFirearm;
            if(firearm == null)
            {
                EndAction(false);
                return;
            }
            // waitTime is the number of seconds between shots, because counter sums frame time and
            // fires again only once it exceeds waitTime.
            waitTime = firearm.firingSpeed;
            counter = 0f;
            burstCount = 0;

            CommandInvoker.AddCommand(new ShootCommand(character.value));
        }

        protected override void OnUpdate()
        {
            if(character.value == null || firearm == null)
            {
                EndAction(false);
                return;
            }

            if(target.value != null)
            {
                // Turning only happens while the target exists; losing the target mid-burst keeps
                // firing without turning.
                CommandInvoker.AddCommand(new TurnCommand(character.value, target.value.position));
            }

            counter += Time.deltaTime;
            if(counter > waitTime)
            {
                if(firearm.isAutomatic)
                {
                    burstCount++;
                    // Integer division sets the burst size: ammoCapacity 30 gives 30 / 4 = 7
                    // further shots, eight in all with the opening shot, and the eighth timer
                    // expiry ends the action. A capacity below 4 gives 0, so only the opening shot
                    // is fired.
                    if(burstCount <= (firearm.ammoCapacity / 4))
                    {
                        counter = 0f;
                        CommandInvoker.AddCommand(new ShootCommand(character.value));
                    }
                    else
                    {
                        EndAction(true);
                    }
                }
                else
                {
                    // A non-automatic firearm succeeds once one waitTime has passed after its
                    // single shot.
                    EndAction(true);
                }
            }
        }
    }
}
