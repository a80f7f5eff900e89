using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Human NPC behaviour: the vision sensor gives the target, the held weapon the attack distance,
    /// and the Character*State states, switched by name, run every frame while alive.
    /// </summary>
    public class BehaviorCharacter : BehaviorBase
    {
        public SensorVision sensorVision;
        public CharacterController character;

        public Transform visualTarget;
        /// <summary>
        /// Position to walk to; zero means none.
        /// </summary>
        public Vector3 currentTarget;
        public float attackDistance = 0.8f;

        private StateMachine stateMachine;

        void Start()
        {
            stateMachine = new StateMachine();

            CharacterIdleState idleState = new CharacterIdleState(stateMachine, this);
            stateMachine.states.Add(idleState);
            stateMachine.states.Add(new CharacterAimState(stateMachine, this));
            stateMachine.states.Add(new CharacterShootState(stateMachine, this));
            stateMachine.states.Add(new CharacterMoveState(stateMachine, this));
            stateMachine.states.Add(new CharacterMeleeAttackState(stateMachine, this));

            stateMachine.Initialize(idleState);
        }

        void Update()
        {
            if (character.IsDead())
            {
                return;
            }
            CheckVisualSensor();
            attackDistance = character.GetAttackDistance();
            stateMachine.Update();
        }

        /// <summary>
        /// The sensor keeps only living enemies; the first one seen is the target, and its position
        /// the one to walk to, kept when it is lost from sight.
        /// </summary>
        void CheckVisualSensor()
        {
            Transform newTarget = null;
            for (int i = 0; i < sensorVision.visibleTargets.Count; i++)
            {
                if (!sensorVision.visibleTargets[i].IsDead())
                {
                    newTarget = sensorVision.visibleTargets[i].transform;
                    break;
                }
            }
            visualTarget = newTarget;
            if (visualTarget != null)
            {
                currentTarget = visualTarget.position;
            }
        }
    }
}
