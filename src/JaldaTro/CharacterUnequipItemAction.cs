/*
 * Unequips the character's item as an instant action: Start destroys the held object, clears both
 * equipped references and resets the animator Mode to 0.
 */
using UnityEngine;

namespace JaldaTro
{
    public class CharacterUnequipItemAction : IAction
    {
        private CharacterController character;

        public CharacterUnequipItemAction(CharacterController character)
        {
            this.character = character;
        }

        public void Start()
        {
            if (character.HasEquipedItem())
            {
                GameObject.Destroy(character.GetEquipedGameObject());
                character.SetEquipedItem(null);
                character.SetEquipedGameObject(null);
                character.animator.SetInteger("Mode", 0);
            }
        }

        public void Update()
        {
        }

        public void End()
        {
        }

        public bool IsDone()
        {
            // Always done, since all the work happens within Start.
            return true;
        }
    }
}
