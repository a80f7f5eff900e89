using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Turns the character toward a point (about its vertical axis only).
    /// </summary>
    public class TurnCommand : ICommand
    {
        private CharacterController character;
        private Vector3 point;

        public TurnCommand(CharacterController character, Vector3 point)
        {
            this.character = character;
            this.point = point;
        }

        public void Execute()
        {
            character.GetComponent<ActionController>().AddAction(new CharacterTurnAction(character, point));
        }
    }

    /// <summary>
    /// Turns smoothly each frame until the character faces the point; a dead character doesn't turn.
    /// </summary>
    public class CharacterTurnAction : IAction
    {
        public static float rotationSmooth = 10f;
        private CharacterController character;
        private Vector3 point;
        private Quaternion targetRotation;
        private bool done;

        public CharacterTurnAction(CharacterController character, Vector3 point)
        {
            this.character = character;
            this.point = point;
        }

        public void Start()
        {
            Vector3 relativePosition = point - character.transform.position;
            relativePosition.y = 0f;
            // A point at the character's own position gives no direction.
            done = relativePosition == Vector3.zero || character.IsDead();
            if (!done)
            {
                targetRotation = Quaternion.LookRotation(relativePosition);
            }
        }

        public void Update()
        {
            Transform transform = character.transform;
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSmooth);
            done = Quaternion.Angle(transform.rotation, targetRotation) < 1f;
        }

        public void End()
        {
        }

        public bool IsDone()
        {
            return done;
        }
    }
}
