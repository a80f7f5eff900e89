/*
 * NodeCanvas action for an unarmed attack. It cancels the character's current actions once, then
 * on every update queues a turn toward the target and an unarmed attack command. It succeeds when
 * the animation raises "-AnimationMeleeEnd" through CharacterAnimator.MeleeEnd, and fails as soon
 * as the target or the character is gone.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterUnarmedAttackTaskAction : ActionTask
    {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<Transform> target;

        protected override string info
        {
            get
            {
                return "Unarmed Attack";
            }
        }

        protected override void OnExecute()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(character.value));
        }

        protected override void OnUpdate()
        {
            if(target.value == null || character.value == null)
            {
                EndAction(false);
                return;
            }

            CommandInvoker.AddCommand(new TurnCommand(character.value, target.value.position));
            // The attack aims at the target's position at this update, so it tracks a moving
            // target.
            CommandInvoker.AddCommand(new CharacterUnarmedAttackCommand(character.value, target.value.position));

            // The handler is added on every update; GenericEvents keeps it once, and End or OnStop
            // removes it.
            GenericEvents.StartListening(character.value.unique_name + "-AnimationMeleeEnd", End);
        }

        protected override void OnStop()
        {
            // A destroyed character still has its name; a cleared one leaves nothing to stop.
            if(!ReferenceEquals(character.value, null))
            {
                GenericEvents.StopListening(character.value.unique_name + "-AnimationMeleeEnd", End);
            }
        }

        private void End()
        {
            // The listener is removed before EndAction, so the same event cannot end the task
            // twice.
            GenericEvents.StopListening(character.value.unique_name + "-AnimationMeleeEnd", End);
            EndAction(true);
        }
    }
}
