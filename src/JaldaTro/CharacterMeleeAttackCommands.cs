/*
 * Melee attacks run as actions on the character's ActionController. Both commands build a
 * CharacterMeleeAttackAction, one with the held hand weapon when there is one, the other always
 * with the unarmed hit objects, and add it only when none is running. The action faces the point,
 * fires the animator trigger, arms its hit objects and waits for the character's end event. Once
 * that event sets it done, the controller's next Update removes it and calls End, which disarms
 * and stops listening; cancelling calls End too.
 */
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Swings the held hand weapon toward a point (the unarmed hits when no hand weapon is held).
    /// A swing already running is not restarted.
    /// </summary>
    public class CharacterHandWeaponAttackCommand : ICommand
    {
        private CharacterController character;
        private Vector3 point;

        public CharacterHandWeaponAttackCommand(CharacterController character, Vector3 point)
        {
            this.character = character;
            this.point = point;
        }

        public void Execute()
        {
            GameObject weapon = character.GetEquipedGameObject();
            // Both unarmed hands are the default; they are replaced by the equipped object alone
            // only when it carries a HandWeapon.
            GameObject[] hitObjects = { character.rightUnarmedObject, character.leftUnarmedObject };
            if (weapon != null && weapon.GetComponent<HandWeapon>() != null)
            {
                hitObjects = new GameObject[] { weapon };
            }
            CharacterMeleeAttackAction action = new CharacterMeleeAttackAction(character, point, "Attack", "-AnimationMeleeEnd", hitObjects);
            ActionController actionController = character.GetComponent<ActionController>();
            // HasAction compares types only, so a swing from either command blocks a new one;
            // without the check AddAction would end the running swing and start over.
            if (!actionController.HasAction(action))
            {
                actionController.AddAction(action);
            }
        }
    }

    /// <summary>
    /// Punches toward a point with the unarmed hit objects.
    /// </summary>
    public class CharacterUnarmedAttackCommand : ICommand
    {
        private CharacterController character;
        private Vector3 point;

        public CharacterUnarmedAttackCommand(CharacterController character, Vector3 point)
        {
            this.character = character;
            this.point = point;
        }

        public void Execute()
        {
            GameObject[] hitObjects = { character.rightUnarmedObject, character.leftUnarmedObject };
            CharacterMeleeAttackAction action = new CharacterMeleeAttackAction(character, point, "Attack", "-AnimationMeleeEnd", hitObjects);
            ActionController actionController = character.GetComponent<ActionController>();
            if (!actionController.HasAction(action))
            {
                actionController.AddAction(action);
            }
        }
    }

    /// <summary>
    /// One melee swing: faces the point, fires the animator trigger and arms the hit objects (a hand
    /// weapon's damage trigger and emitter, or the unarmed objects) until the character's end event
    /// ("&lt;unique_name&gt;" + endEvent, sent by the animation) arrives.
    /// </summary>
    public class CharacterMeleeAttackAction : IAction
    {
        private CharacterController character;
        private Vector3 point;
        private string trigger;
        private string endEvent;
        private GameObject[] hitObjects;
        private bool done;

        public CharacterMeleeAttackAction(CharacterController character, Vector3 point, string trigger, string endEvent, GameObject[] hitObjects)
        {
            this.character = character;
            this.point = point;
            this.trigger = trigger;
            // The prefix makes the event per character: a unique_name of "A" listens for
            // "A-AnimationMeleeEnd", so another character's animation cannot end this swing.
            this.endEvent = character.unique_name + endEvent;
            this.hitObjects = hitObjects;
        }

        public void Start()
        {
            Vector3 relativePosition = point - character.transform.position;
            relativePosition.y = 0f;
            // Height is dropped so only the yaw turns; a point straight above, below or at the
            // character leaves no direction to face and the rotation is kept.
            if (relativePosition != Vector3.zero)
            {
                character.transform.rotation = Quaternion.LookRotation(relativePosition);
            }
            character.animator.SetTrigger(trigger);
            SetArmed(true);
            // Finish only raises the flag; disarming waits until the controller sees IsDone on its
            // next Update and calls End.
            GenericEvents.StartListening(endEvent, Finish);
        }

        public void Update()
        {
        }

        /// <summary>
        /// End runs on both finishing and cancelling, so the hit objects are never left armed, and
        /// a late end event cannot reach this action.
        /// </summary>
        public void End()
        {
            GenericEvents.StopListening(endEvent, Finish);
            SetArmed(false);
        }

        public bool IsDone()
        {
            return done;
        }

        private void Finish()
        {
            done = true;
        }

        /// <summary>
        /// Plain objects such as the unarmed hands are shown or hidden; a hand weapon stays visible
        /// and only its damage trigger and any DamageEmitter are switched. Null entries are
        /// skipped.
        /// </summary>
        private void SetArmed(bool armed)
        {
            foreach (GameObject obj in hitObjects)
            {
                if (obj == null)
                    continue;

                HandWeapon handWeapon = obj.GetComponent<HandWeapon>();
                if (handWeapon == null)
                {
                    obj.SetActive(armed);
                    continue;
                }
                handWeapon.damageTrigger.enabled = armed;
                DamageEmitter damageEmitter = obj.GetComponent<DamageEmitter>();
                if (damageEmitter != null)
                {
                    damageEmitter.enabled = armed;
                }
            }
        }
    }
}
