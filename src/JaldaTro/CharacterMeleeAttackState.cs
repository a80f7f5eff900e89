/*
 * Melee state for BehaviorCharacter: actions are cancelled on both Enter and Exit. While a visual
 * target exists, each Update queues a turn toward it and a hand-weapon attack at its position, so
 * new commands are queued every frame. StateCheck always passes, so CheckForStateChange switches
 * here whenever it is asked, and this state requests no transitions of its own.
 */
using UnityEngine;

namespace JaldaTro { 
    public class CharacterMeleeAttackState : State
    {
        private StateMachine stateMachine;
        private BehaviorCharacter behavior;

        bool reloadDone = true;
        bool outOfAmmo = false;

        float counter;

        public CharacterMeleeAttackState(StateMachine stateMachine, BehaviorCharacter behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }
        public void Update()
        {
            // If we have a visual target:
            if(behavior.visualTarget == null)
            {
                return;
            }

            // lets turn to it and attack it
            CommandInvoker.AddCommand(new TurnCommand(behavior.character, behavior.visualTarget.position));
            
            ItemRef item = behavior.character.GetEquipedItem(); // Lets get our weapon just in case we need it to attack.

            CommandInvoker.AddCommand(new CharacterHandWeaponAttackCommand(behavior.character, behavior.visualTarget.position));
        }
        
        public void Exit()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }
        
        public bool StateCheck()
        {
            return true;
        }
    }
}
