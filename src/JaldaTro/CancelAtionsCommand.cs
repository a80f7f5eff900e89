/*
 * Holds a character until Execute, then asks that character's ActionController to cancel its
 * actions, doing nothing if the character or the component is missing.
 */
using UnityEngine;

namespace JaldaTro
{
    // This command cancels all actions running on the target character
    public class CancelAtionsCommand : ICommand
    {
        private CharacterController character;

        public CancelAtionsCommand(CharacterController character)
        {
            this.character = character;
        }

        public void Execute()
        {
            if (character == null)
                return;

            var actionController = character.GetComponent<ActionController>();
            // A character without an ActionController is skipped silently.
            if (actionController != null)
            {
                actionController.CancelActions();
            }
        }
    }
}
