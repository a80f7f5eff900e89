/*
 * Turns zombie orders into animator parameters and NavMeshAgent state. The attack, follow and
 * move-to-position commands each queue an action on the character's ActionController, and the
 * attack and move commands reuse the generic character actions. Following uses its own action:
 * Start sets up the agent once, Update re-aims it every frame and End halts it. The idle command
 * acts at once and queues nothing.
 */
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Plays the zombie attack animation toward a point with its hands (the unarmed hit objects)
    /// armed until the "&lt;unique_name&gt;-AnimationHit" event.
    /// </summary>
    public class ZombieAttackCommand : ICommand
    {
        private CharacterController character;
        private Vector3 point;
        private string animation;

        public ZombieAttackCommand(CharacterController character, Vector3 point, string animation)
        {
            this.character = character;
            this.point = point;
            this.animation = animation;
        }

        public void Execute()
        {
            GameObject[] hitObjects = { character.rightUnarmedObject, character.leftUnarmedObject };
            // Only the suffix is passed here; the action builds the full event name from it.
            character.GetComponent<ActionController>().AddAction(new CharacterMeleeAttackAction(character, point, animation, "-AnimationHit", hitObjects));
        }
    }

    /// <summary>
    /// Keeps walking toward a moving target, stopping within attackDistance.
    /// </summary>
    public class ZombieFollowTargetCommand : ICommand
    {
        private CharacterController character;
        private Transform target;
        private float attackDistance;
        /// <summary>
        /// Written to the animator's integer "Move" before the follow action is queued.
        /// </summary>
        private int moveVariant;

        public ZombieFollowTargetCommand(CharacterController character, Transform target, float attackDistance, int moveVariant)
        {
            this.character = character;
            this.target = target;
            this.attackDistance = attackDistance;
            this.moveVariant = moveVariant;
        }

        public void Execute()
        {
            character.animator.SetInteger("Move", moveVariant);
            character.GetComponent<ActionController>().AddAction(new ZombieFollowTargetAction(character, target, attackDistance));
        }
    }

    /// <summary>
    /// Sets the NavMeshAgent's destination to the target every frame while the target exists.
    /// </summary>
    public class ZombieFollowTargetAction : IAction
    {
        private CharacterController character;
        private Transform target;
        private float attackDistance;

        public ZombieFollowTargetAction(CharacterController character, Transform target, float attackDistance)
        {
            this.character = character;
            this.target = target;
            this.attackDistance = attackDistance;
        }

        public void Start()
        {
            // The agent halts stoppingDistance short of its destination, so with the destination
            // on the target it stops at attack range. For example, attackDistance 1.5 stops it 1.5
            // units away, and it keeps re-aiming while it waits.
            character.navMeshAgent.stoppingDistance = attackDistance;
            // Clears a stop left by an idle command or an earlier End; while stopped,
            // SetDestination still plans a path but the agent does not move.
            character.navMeshAgent.isStopped = false;
        }

        public void Update()
        {
            // Set again every frame because the target moves; a destination set once would lead to
            // where the target first stood.
            character.navMeshAgent.SetDestination(target.position);
            Vector3 offset = target.position - character.transform.position;
            // Flattening the offset turns the zombie only about its vertical axis, so a target 2
            // units higher does not tilt it.
            offset.y = 0f;
            // A target straight above or below leaves a zero flat offset, which LookRotation
            // cannot turn into a direction, so the facing is kept.
            if (offset != Vector3.zero)
            {
                character.transform.rotation = Quaternion.LookRotation(offset);
            }
        }

        public void End()
        {
            // An agent that is not active on a NavMesh cannot take isStopped without Unity
            // reporting an error, so a disabled one is skipped.
            if (character.navMeshAgent.enabled)
            {
                character.navMeshAgent.isStopped = true;
            }
        }

        public bool IsDone()
        {
            // Reaching attack range does not finish the action; it ends only once the target is
            // null, which for a Unity object includes being destroyed.
            return target == null;
        }
    }

    /// <summary>
    /// Stops the zombie and plays its idle variant.
    /// </summary>
    public class ZombieIdleCommand : ICommand
    {
        private CharacterController character;
        private int idleVariant;

        public ZombieIdleCommand(CharacterController character, int idleVariant)
        {
            this.character = character;
            this.idleVariant = idleVariant;
        }

        public void Execute()
        {
            character.animator.SetInteger("Idle", idleVariant);
            // Uses the same enabled-agent guard as the follow action's End.
            if (character.navMeshAgent.enabled)
            {
                character.navMeshAgent.isStopped = true;
            }
        }
    }

    /// <summary>
    /// Walks the zombie to a position at its agent's speed; raises the arrival event like
    /// CharacterMoveToPositionCommand.
    /// </summary>
    public class ZombieMoveToPositionCommand : ICommand
    {
        private CharacterController character;
        private Vector3 position;
        private int moveVariant;

        public ZombieMoveToPositionCommand(CharacterController character, Vector3 position, int moveVariant)
        {
            this.character = character;
            this.position = position;
            this.moveVariant = moveVariant;
        }

        public void Execute()
        {
            character.animator.SetInteger("Move", moveVariant);
            // The walk speed is the agent's own configured speed, and the two trailing arguments
            // are fixed at 1.
            character.GetComponent<ActionController>().AddAction(new CharacterMoveToPositionAction(character, position, character.navMeshAgent.speed, 1f, 1f));
        }
    }
}
