/*
 * Idle state for BehaviorCharacter: Enter queues a cancel of the character's actions, and each
 * Update tries aim, then melee attack, then move, stopping at the first state whose check passes.
 * StateCheck passes only with no visual target and a zero currentTarget; the zero vector stands
 * for no position to go to.
 */
using UnityEngine;

namespace JaldaTro { 
    public class CharacterIdleState : State
    {
        private StateMachine stateMachine;
        private BehaviorCharacter behavior;

        public CharacterIdleState(StateMachine stateMachine, BehaviorCharacter behavior)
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
            if(stateMachine.CheckForStateChange("CharacterAimState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterMeleeAttackState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterMoveState"))
            {
                return;
            }
        }
        public void Exit()
        {
        }
        
        public bool StateCheck()
        {
            if(behavior.visualTarget == null) // We can't see a target
            {
                if(behavior.currentTarget == new Vector3()) // We have no position to go to.
                {
                    return true;
                }
            }
            return false;
        }
    }
}
