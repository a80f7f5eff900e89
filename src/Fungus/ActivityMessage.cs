/*
 * Fungus command that posts an activity message through the game manager's activity message
 * controller, using the chosen type and text, then continues the block at once without waiting for
 * the message.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Narrative", "Activity Message", "Add a new Activity Message to the list")]
    public class ActivityMessage : Command
    {
        [Tooltip("The type of message to be created")]
        [SerializeField]
        protected ActivityMsgType messageType;

        [Tooltip("The text to be displayed on the message")]
        [SerializeField]
        protected StringData textValue = new StringData("");

        public override void OnEnter()
        {
            // Posts even when the text is empty, since only the editor summary looks for that
            // case.
            GameManager.instance.activityMessageController.NewActivityMessage(messageType, textValue.Value);
            Continue();
        }

        public override string GetSummary()
        {
            // The empty text check comes before the type check, so Help with empty text shows the
            // empty text error.
            if (textValue.Value == "")
            {
                return "Error: Empty text message";
            }

            // Only Help gets a readable summary. Every other type, whether listed here or not,
            // shares the default branch and reports that it cannot be used.
            switch (messageType)
            {
                case ActivityMsgType.Help:
                    return "Help - " + textValue.Value;
                case ActivityMsgType.Clue:
                case ActivityMsgType.NewTask:
                case ActivityMsgType.CompletedTask:
                case ActivityMsgType.ItemPickup:
                case ActivityMsgType.QuestStarted:
                case ActivityMsgType.QuestCompleted:
                default:
                    return "Error: MessageType cannot be used";
            }
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
