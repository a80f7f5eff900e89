/*
 * Two commands each put an action on a character through its ActionController: ShootCommand adds a
 * shoot action and UnequipItemCommand adds an unequip-item action. Each builds a new action and
 * adds it only when HasAction reports it absent.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using QFSW.QC;

namespace JaldaTro {

    public class ShootCommand : ICommand {

        private CharacterController character;

        public ShootCommand (CharacterController character) {
            this.character = character;
        }

        public void Execute () {
            // A new action is built on every Execute, so the guard below can skip a repeat only if
            // HasAction matches actions by something other than reference.
            var action = new CharacterShootAction(character);
            var actionController = character.GetComponent<ActionController>();

            if (!actionController.HasAction(action)) {
                actionController.AddAction(action);
            }
        }
    }
    
    public class UnequipItemCommand : ICommand {

        private CharacterController character;

        public UnequipItemCommand (CharacterController character) {
            this.character = character;
        }

        public void Execute () {
            // Uses the same build, check, then add sequence as ShootCommand.Execute.
            var action = new CharacterUnequipItemAction(character);
            var actionController = character.GetComponent<ActionController>();

            if (!actionController.HasAction(action)) {
                actionController.AddAction(action);
            }
        }
    }
}
