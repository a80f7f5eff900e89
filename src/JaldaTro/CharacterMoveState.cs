using UnityEngine;

namespace JaldaTro { 
    /// <summary>
    /// Walks to behavior.currentTarget and clears it on arrival so idle can take over.
    /// </summary>
    public class CharacterMoveState : State
    {
        private StateMachine stateMachine;
        private BehaviorCharacter behavior;

        public CharacterMoveState(StateMachine stateMachine, BehaviorCharacter behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            Vector3 currentTarget = behavior.currentTarget;
            CommandInvoker.AddCommand(new CharacterMoveToPositionCommand(behavior.character, currentTarget, 1.25f, 1, 1)); // Default to 1 for character move commands "sub commands" it uses.
            // The event name is built from unique_name, so names must be unique per character.
            GenericEvents.StartListening(behavior.character.unique_name + "-ArrivedInPositionAction", End);
        }
        public void Update()
        {
            // If we have a visual target:
            if(stateMachine.CheckForStateChange("CharacterAimState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterShootState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterIdleState"))
            {
                return;
            }
        }

        void End()
        {
            GenericEvents.StopListening(behavior.character.unique_name + "-ArrivedInPositionAction", End);
            // Resetting to zero marks "no move position" for idle and move checks.
            behavior.currentTarget = new Vector3();
        }
        public void Exit()
        {
            // Also removed on exit so a late arrival event cannot clear a newer target.
            GenericEvents.StopListening(behavior.character.unique_name + "-ArrivedInPositionAction", End);
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }
        
        /// <summary>
        /// Move applies when the visible target, or the stored position if none is seen, is farther
        /// than attackDistance.
        /// </summary>
        public bool StateCheck()
        {
            // If we have a visual target, lets walk untill we are in attack distance, and if we are out of the attack distance, lets walk again:
            if(behavior.visualTarget != null)
            {
                float distance = Vector3.Distance(behavior.character.transform.position, behavior.visualTarget.position); // If we are too far from target
                if(distance > behavior.attackDistance)
                {
                    return true;
                }
                return false;
            } // Lets see if we have a move target and maybe get there before changeing state
            else if(behavior.currentTarget != new Vector3())
            {
                float distance = Vector3.Distance(behavior.character.transform.position, behavior.currentTarget); // If we are too far from target
                if(distance > behavior.attackDistance)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
