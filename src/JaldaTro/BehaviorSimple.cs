using UnityEngine;

// Each character will have a Behavior assigned to it that will Handle their aggro and all the Behaviors they have.
namespace JaldaTro { 
    public class BehaviorSimple : MonoBehaviour
    {
        // References:
        public CharacterController character;

        /// <summary>
        /// The relax idle command is queued once, at Awake, for the assigned character.
        /// </summary>
        private void Awake() {
            CommandInvoker.AddCommand(new CharacterRelaxIdleCommand(character));
        }
    }
}
