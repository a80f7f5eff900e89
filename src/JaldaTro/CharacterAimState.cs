/*
 * Aim state for BehaviorCharacter: Enter queues an aim command at the current visual target and
 * remembers that target. Each Update asks the machine to switch to shoot, then move, then idle,
 * and stops at the first switch that happens. Its own StateCheck passes only when a visual target
 * exists and differs from the one remembered at the last Enter, so the machine re-enters aim when
 * the target changes.
 */
using UnityEngine;

namespace JaldaTro { 
    public class CharacterAimState : State
    {
        private StateMachine stateMachine;
        private BehaviorCharacter behavior;

        private Transform lastVisualTarget;

        public CharacterAimState(StateMachine stateMachine, BehaviorCharacter behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            CommandInvoker.AddCommand(new CharacterAimCommand(behavior.character, behavior.visualTarget));
            lastVisualTarget = behavior.visualTarget;
        }
        public void Update()
        {
            // If we have a visual target:
            if(stateMachine.CheckForStateChange("CharacterShootState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterMoveState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterIdleState"))
            {
                return;
            }

            
        }
        private void ReloadDone() {
        }
        public void Exit()
        {
            
        }
        
        public bool StateCheck()
        {
            if(behavior.visualTarget != null)
            {
                if(lastVisualTarget != behavior.visualTarget)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
