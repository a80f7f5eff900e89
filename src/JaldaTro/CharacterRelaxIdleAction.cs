using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Holds the character in its relaxed idle (animator bool "RelaxIdle") until cancelled.
    /// </summary>
    public class CharacterRelaxIdleAction : IAction
    {
        private CharacterController character;

        public CharacterRelaxIdleAction(CharacterController character)
        {
            this.character = character;
        }

        public void Start()
        {
            character.animator.SetBool("RelaxIdle", true);
        }

        public void Update()
        {
        }

        public void End()
        {
            character.animator.SetBool("RelaxIdle", false);
        }

        public bool IsDone()
        {
            return false;
        }
    }
}
