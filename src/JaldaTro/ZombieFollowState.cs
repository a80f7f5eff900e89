/*
 * Zombie state that queues one follow command toward the visual target on entry, then only watches
 * for transitions. The checks run in priority order. A lost target leads to the move state when a
 * last seen position or a sound target exists, and to idle otherwise. A target within
 * attackDistance leads to the attack state.
 */
using UnityEngine;

namespace JaldaTro
{
    public class ZombieFollowState : State
    {
        private StateMachine stateMachine;
        private BehaviorZombie behavior;

        public ZombieFollowState(StateMachine stateMachine, BehaviorZombie behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            CommandInvoker.AddCommand(new ZombieFollowTargetCommand(behavior.character, behavior.visualTarget, behavior.attackDistance, behavior.moveVarient));
        }

        public void Update()
        {
            // A last position of exactly Vector3.zero counts as none recorded, so a target last
            // seen at the origin falls through to the sound and idle checks.
            if(behavior.visualTarget == null && behavior.visualTargetLastPosition != Vector3.zero)
            {
                stateMachine.ChangeState(behavior.moveState);
                return;
            }

            if(behavior.visualTarget == null && behavior.soundTarget != null)
            {
                stateMachine.ChangeState(behavior.moveState);
                return;
            }

            if(behavior.visualTarget == null && behavior.soundTarget == null)
            {
                stateMachine.ChangeState(behavior.idleState);
                return;
            }

            if(Vector3.Distance(behavior.transform.position, behavior.visualTarget.position) <= behavior.attackDistance)
            {
                stateMachine.ChangeState(behavior.attackState);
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
