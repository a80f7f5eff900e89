using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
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

        private void OnEnable()
        {
            InteractionEvents.StartListening(character.unique_name + "-StartDialogue", StartDialogue);
        }

        private void OnDisable()
        {
            InteractionEvents.StopListening(character.unique_name + "-StartDialogue", StartDialogue);
        }

        /// <summary>
        /// A talk with the player starts the character's dialogue tree on its blackboard.
        /// </summary>
        void StartDialogue(EventData data)
        {
            Blackboard blackboard = GetComponent<Blackboard>();
            blackboard.GetVariableValue<DialogueTree>("dialogueTree").StartGraph(character, blackboard, true);
        }
    }
}
