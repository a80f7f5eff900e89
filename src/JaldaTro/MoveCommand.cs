using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Moves the player one frame from the movement keys, through the body's Rigidbody so walls stop him, and sets the
    /// animator's locomotion values.
    /// keys is -1..1 per axis (doubled when running) and zero while the character may not move;
    /// localDirection is the key vector in the animator's space, negated.
    /// </summary>
    public class MoveCommand : ICommand
    {
        private CharacterController character;
        private Vector2 keys;
        private Vector2 localDirection;
        private float speed;

        public MoveCommand(CharacterController character, Vector2 keys, Vector2 localDirection, float speed)
        {
            this.character = character;
            this.keys = keys;
            this.localDirection = localDirection;
            this.speed = speed;
        }

        public void Execute()
        {
            float scale = Mathf.Max(Mathf.Abs(keys.x), Mathf.Abs(keys.y));
            Animator animator = character.animator;
            animator.SetFloat("Horizontal", scale > 0f ? localDirection.x : 0f);
            animator.SetFloat("Vertical", scale > 0f ? localDirection.y : 0f);
            animator.SetFloat("Speed", speed * scale);

            if (scale > 0f)
            {
                Vector3 direction = animator.transform.TransformDirection(new Vector3(-localDirection.x, 0f, -localDirection.y));
                direction.y = 0f;
                Rigidbody body = character.GetComponent<Rigidbody>();
                body.MovePosition(body.position + direction.normalized * speed * scale * Time.deltaTime);
            }
        }
    }
}
