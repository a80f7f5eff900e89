/*
 * Moves a character to a point: the command hands a move action to the ActionController, replacing
 * any move already running. The action sets the NavMeshAgent's speed, stopping distance and
 * destination and the animator's Forward value. Each frame it checks the flat distance, facing the
 * way it goes until within range; then it raises the arrival event and reports done. End halts the
 * agent and zeroes Forward, both on arrival and when the action is cancelled.
 */
using UnityEngine;
using UnityEngine.AI;

namespace JaldaTro
{
    /// <summary>
    /// Walks (or runs, by moveSpeed and forwardScale) the character to a position with its
    /// NavMeshAgent; "&lt;unique_name&gt;-ArrivedInPositionAction" is raised on arrival.
    /// </summary>
    public class CharacterMoveToPositionCommand : ICommand
    {
        private CharacterController character;
        private Vector3 position;
        private float moveSpeed;
        private float forwardScale;
        private float stoppingDistance;

        public CharacterMoveToPositionCommand(CharacterController character, Vector3 position, float moveSpeed, float forwardScale, float stoppingDistance)
        {
            this.character = character;
            this.position = position;
            this.moveSpeed = moveSpeed;
            this.forwardScale = forwardScale;
            this.stoppingDistance = stoppingDistance;
        }

        public void Execute()
        {
            character.GetComponent<ActionController>().AddAction(new CharacterMoveToPositionAction(character, position, moveSpeed, forwardScale, stoppingDistance));
        }
    }

    /// <summary>
    /// Moves with the NavMeshAgent at moveSpeed, facing the way it goes, until the character is
    /// within stoppingDistance (measured on the ground plane); then raises the arrival event. Ending
    /// stops the agent.
    /// </summary>
    public class CharacterMoveToPositionAction : IAction
    {
        private CharacterController character;
        private Vector3 position;
        private float moveSpeed;
        private float forwardScale;
        private float stoppingDistance;
        private bool arrived;

        public CharacterMoveToPositionAction(CharacterController character, Vector3 position, float moveSpeed, float forwardScale, float stoppingDistance)
        {
            this.character = character;
            this.position = position;
            this.moveSpeed = moveSpeed;
            this.forwardScale = forwardScale;
            this.stoppingDistance = stoppingDistance;
        }

        public void Start()
        {
            NavMeshAgent agent = character.navMeshAgent;
            agent.speed = moveSpeed;
            agent.stoppingDistance = stoppingDistance;
            agent.isStopped = false;
            agent.SetDestination(position);
            character.animator.SetFloat("Forward", forwardScale);
        }

        public void Update()
        {
            // Only ground distance counts: target (5,0,0) with the character at (4,2,0.5) gives
            // offset (1,0,-0.5), magnitude about 1.12, so a stoppingDistance of 1.2 counts as
            // arrived.
            Vector3 offset = position - character.transform.position;
            offset.y = 0f;
            if (offset.magnitude <= stoppingDistance)
            {
                arrived = true;
                // The controller checks IsDone before calling Update, so on the next frame it
                // removes the action and the event fires once per arrival.
                GenericEvents.Trigger(character.unique_name + "-ArrivedInPositionAction");
                return;
            }
            character.transform.rotation = Quaternion.LookRotation(offset);
        }

        public void End()
        {
            // isStopped may only be set on an active agent, so a disabled agent is left alone.
            if (character.navMeshAgent.enabled)
            {
                character.navMeshAgent.isStopped = true;
            }
            character.animator.SetFloat("Forward", 0f);
        }

        public bool IsDone()
        {
            return arrived;
        }
    }
}
