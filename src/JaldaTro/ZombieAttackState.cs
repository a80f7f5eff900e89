/*
 * One state of a zombie's StateMachine; it reads targets from BehaviorZombie and acts through
 * queued commands. Each attack picks a random animation, queues an attack command and waits for
 * the character's "-AnimationHit" event. If the target is within 1.5 units 0.6 seconds after the
 * hit, the zombie attacks again; otherwise it goes back to following. Losing the visual target
 * sends it to idle, and Exit removes the hit listener and cancels queued actions.
 */
using System;
using UnityEngine;

namespace JaldaTro
{
    public class ZombieAttackState : State
    {
        private StateMachine stateMachine;
        private BehaviorZombie behavior;
        private bool attackDone;
        private float counter;

        public ZombieAttackState(StateMachine stateMachine, BehaviorZombie behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            StartAttack();
        }

        public void Update()
        {
            if(behavior.visualTarget == null)
            {
                stateMachine.ChangeState(behavior.idleState);
                return;
            }

            if(attackDone)
            {
                counter += Time.deltaTime;
            }
            // The re-attack range is a fixed 1.5 units. Until the hit arrives, and during the
            // 0.6-second pause after it, the else branch keeps turning toward the target every
            // frame.
            if(attackDone && counter > 0.6f)
            {
                if(Vector3.Distance(behavior.transform.position, behavior.visualTarget.position) <= 1.5f)
                {
                    StartAttack();
                }
                else
                {
                    stateMachine.ChangeState(behavior.followState);
                }
            }
            else
            {
                CommandInvoker.AddCommand(new TurnCommand(behavior.character, behavior.visualTarget.position));
            }
        }

        public void Exit()
        {
            GenericEvents.StopListening(behavior.character.unique_name + "-AnimationHit", EndAttack);
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }

        private void StartAttack()
        {
            attackDone = false;
            counter = 0f;
            // Range with int arguments excludes the upper bound, so 0, 1 and 2 each pick one of
            // three animations with equal chance.
            int randomNumber = UnityEngine.Random.Range(0, 3);
            string animation;
            if(randomNumber == 0)
            {
                animation = "AttackL";
            }
            else if(randomNumber == 1)
            {
                animation = "AttackR";
            }
            else
            {
                animation = "Attack";
            }
            // The command gets the target's position at this moment, not the target itself.
            CommandInvoker.AddCommand(new ZombieAttackCommand(behavior.character, behavior.visualTarget.position, animation));
            GenericEvents.StartListening(behavior.character.unique_name + "-AnimationHit", EndAttack);
        }

        private void EndAttack()
        {
            GenericEvents.StopListening(behavior.character.unique_name + "-AnimationHit", EndAttack);
            attackDone = true;
        }

        public bool StateCheck()
        {
            return true;
        }
    }
}
