using UnityEngine;

// Each character will have a Behavior assigned to it that will Handle their aggro and all the Behaviors they have.
namespace JaldaTro {
    /// <summary>
    /// Zombie behaviour: vision and hearing sensors feed the state machine, which runs every frame
    /// while alive.
    /// </summary>
    public class BehaviorZombie : BehaviorBase
    {
        // normal vars:
        public SensorVision sensorVision;
        public SensorHearing sensorHearing;
        public CharacterController character;

        public Transform visualTarget;
        public SoundEmitter soundTarget;
        public int moveVarient = 1;
        public int idleVarient = 1;
        public float attackDistance = 1.2f; // melee attack distance
        public Vector3 visualTargetLastPosition = new Vector3(0,0,0);

        // state stuff:
        private StateMachine stateMachine;
        public ZombieIdleState idleState { get; set; }
        public ZombieFollowState followState { get; set; }
        public ZombieMoveState moveState { get; set; }
        public ZombieAttackState attackState { get; set; }

        // Start is called before the first frame update
        void Start()
        {
            // Lets start off by creating our state machine:
            stateMachine = new StateMachine();

            // Lets now create our states:
            idleState = new ZombieIdleState(stateMachine, this); // pass it reference to this so we we can access everything
            followState = new ZombieFollowState(stateMachine, this);
            moveState = new ZombieMoveState(stateMachine, this);
            attackState = new ZombieAttackState(stateMachine, this);

            // Lets start off with a default state:
            stateMachine.Initialize(idleState);
        }

        // Update is called once per frame
        void Update()
        {
            // Dead zombies stop sensing and stop ticking states.
            if(character.IsDead())
            {
                return;
            }
            CheckVisualSensor();
            CheckHearingSensor();
            stateMachine.Update();
        }

        void CheckVisualSensor()
        {
            // Lets check all our visible targets and see if we have the player:
            Transform newTarget = null;
            for(int i = 0; i < sensorVision.visibleTargets.Count; i++)
            {
                // Only the player character (unique name "player-character_") counts; the last alive match in the
                // list wins.
                if(sensorVision.visibleTargets[i].unique_name == "player-character_" && !sensorVision.visibleTargets[i].IsDead())
                {
                    newTarget = sensorVision.visibleTargets[i].transform;
                }
            }

            // If we had a valid target and we are now getting a null one, lets remmember our previous position:
            if(visualTarget != null)
            {
                visualTargetLastPosition = visualTarget.transform.position;
            }

            visualTarget = newTarget;
        }

        void CheckHearingSensor()
        {
            // Lets update our current target if we have detected a sound:
            if(sensorHearing.sounds.Count > 0)
            {
                // The newest sound is taken as the last list entry; an empty list keeps the old
                // soundTarget.
                soundTarget = sensorHearing.sounds[sensorHearing.sounds.Count-1];
            }
        }
    }
}
