/*
 * Zombie state that walks to a sound source or, without one, to where the visual target was last
 * seen, and returns to idle on the character's "-ArrivedInPositionAction" event. Update keeps the
 * destination current: a moving sound source or a new last seen position queues a fresh move
 * command. Spotting the visual target switches to following at once.
 */
using UnityEngine;

namespace JaldaTro
{
    public class ZombieMoveState : State
    {
        private StateMachine stateMachine;
        private BehaviorZombie behavior;
        private Vector3 destination;

        public ZombieMoveState(StateMachine stateMachine, BehaviorZombie behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            // Registers on every Enter; arrival or Exit removes it, so a later arrival cannot
            // reach another state.
            GenericEvents.StartListening(behavior.character.unique_name + "-ArrivedInPositionAction", ArrivedInPosition);

            // Sound takes priority over the last seen position when both exist.
            if(behavior.soundTarget == null)
            {
                destination = behavior.visualTargetLastPosition;
            }
            else
            {
                destination = behavior.soundTarget.transform.position;
            }
            CommandInvoker.AddCommand(new ZombieMoveToPositionCommand(behavior.character, destination, behavior.moveVarient));
        }

        public void Update()
        {
            if(behavior.visualTarget != null)
            {
                stateMachine.ChangeState(behavior.followState);
                return;
            }

            if(behavior.soundTarget != null)
            {
                // Unity's Vector3 != allows a tiny tolerance, so a source that stays put does not
                // queue a new move every frame; only a real change sends a new command.
                if(behavior.soundTarget.transform.position != destination)
                {
                    destination = behavior.soundTarget.transform.position;
                    CommandInvoker.AddCommand(new ZombieMoveToPositionCommand(behavior.character, destination, behavior.moveVarient));
                }
            }
            else if(destination != behavior.visualTargetLastPosition)
            {
                destination = behavior.visualTargetLastPosition;
                CommandInvoker.AddCommand(new ZombieMoveToPositionCommand(behavior.character, destination, behavior.moveVarient));
            }
        }

        public void Exit()
        {
            GenericEvents.StopListening(behavior.character.unique_name + "-ArrivedInPositionAction", ArrivedInPosition);
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }

        private void ArrivedInPosition()
        {
            GenericEvents.StopListening(behavior.character.unique_name + "-ArrivedInPositionAction", ArrivedInPosition);
            stateMachine.ChangeState(behavior.idleState);
        }

        public bool StateCheck()
        {
            return true;
        }
    }
}
