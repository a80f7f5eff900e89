/*
 * Stops a character's movement by asking the character's ActionController to cancel its
 * move-to-position action.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using QFSW.QC;

namespace JaldaTro.MaxRaider {

    public class CharacterStopMoveCommand : ICommand {

        private CharacterController character;

        public CharacterStopMoveCommand (CharacterController character) {
            this.character = character;
        }

        public void Execute () {

            // A null character makes the command do nothing.
            if (character == null) return;
            
            var actionController = character.GetComponent<ActionController>();

            // The action to cancel is named by its type's namespace-qualified name string, not by
            // an action instance.
            actionController.CancelAction(typeof(CharacterMoveToPositionAction).ToString());
        }
    }
}
