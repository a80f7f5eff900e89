/*
 * Zombie state that queues an idle command on entry and leaves as soon as the zombie perceives
 * something. Sight wins over hearing: a visual target leads to the follow state even when a sound
 * target exists, and a sound on its own leads to the move state. Exit cancels the idle command's
 * actions.
 */
using UnityEngine;

namespace JaldaTro
{
    public class ZombieIdleState : State
    {
        private StateMachine stateMachine;
        private BehaviorZombie behavior;

        public ZombieIdleState(StateMachine stateMachine, BehaviorZombie behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            CommandInvoker.AddCommand(new ZombieIdleCommand(behavior.character, behavior.idleVarient));
        }

        public void Update()
        {
            if(behavior.visualTarget != null)
            {
                stateMachine.ChangeState(behavior.followState);
            }
            else if(behavior.soundTarget != null)
            {
                stateMachine.ChangeState(behavior.moveState);
            }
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
