using UnityEngine;

namespace JaldaTro
{
    // This command adds a relax idle action to the target character unless it already has one
    public class CharacterRelaxIdleCommand : ICommand
    {
        private CharacterController character;

        public CharacterRelaxIdleCommand(CharacterController character)
        {
            this.character = character;
        }
        
        public void Execute()
        {
            
            CharacterRelaxIdleAction newAction = new CharacterRelaxIdleAction(character);
            ActionController actionController = character.GetComponent<ActionController>();

            // The new action is both the HasAction query and the action added; it is added only
            // when HasAction returns false.
            if (!actionController.HasAction(newAction)) 
            {
                actionController.AddAction(newAction);
            }
        }
    }
}
