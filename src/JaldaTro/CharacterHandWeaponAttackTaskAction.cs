using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    // This task turns the character to its target and attacks it with its hand weapon.
    [Category("JaldaTro")]
    public class CharacterHandWeaponAttackTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly, RequiredField]
        public BBParameter<Transform> target;

        protected override string info {
            get { return "Melee Attack Target"; }
        }

        /// <summary>
        /// Clears earlier persistent actions once before attacking starts.
        /// </summary>
        protected override void OnExecute()
        {
            // We need to cancel all ations first always off the bat so we start off a trun slate.
            CommandInvoker.AddCommand(new CancelAtionsCommand(character.value));
        }
        protected override void OnUpdate()
        {
            if(target.value == null || character.value == null) {EndAction(false); return;}
            CommandInvoker.AddCommand(new TurnCommand(character.value, target.value.position));
            CommandInvoker.AddCommand(new CharacterHandWeaponAttackCommand(character.value, target.value.position));

            // Ends only when this character's melee animation end event arrives.
            GenericEvents.StartListening(character.value.unique_name + "-AnimationMeleeEnd", End);
            
        }
        /// <summary>
        /// Removes the listener if the task is interrupted before the animation ends.
        /// </summary>
        protected override void OnStop()
        {
            // A destroyed character still has its name; a cleared one leaves nothing to stop.
            if(!ReferenceEquals(character.value, null))
            {
                GenericEvents.StopListening(character.value.unique_name + "-AnimationMeleeEnd", End);
            }
        }

        private void End() {
            GenericEvents.StopListening(character.value.unique_name + "-AnimationMeleeEnd", End);
            EndAction(true);
        }
    }
}
