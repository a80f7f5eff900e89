/*
 * Holds one entry of the activity feed: its id, its category, the display text built for that
 * category, and the raw message. The constructor builds the display text with CreateMessage and
 * keeps the raw message in originalText.
 */
using UnityEngine;

namespace Sydetec
{
    [System.Serializable]
    public class ActivityMessage
    {
        public int id;
        public ActivityMsgType category;
        public string text;
        /// <summary>
        /// The raw message without markup. ActivityMessageController finds entries by matching it,
        /// since text carries category markup.
        /// </summary>
        public string originalText { get; internal set; }

        public ActivityMessage(int newId, ActivityMsgType msgType, string msg)
        {
            id = newId;
            category = msgType;
            text = CreateMessage(msgType, msg);
            originalText = msg;
        }

        private string CreateMessage(ActivityMsgType msgType, string content)
        {
            // Each listed category puts a size-30 TextMeshPro sprite tag before the content.
            // CompletedTask also wraps the content in strikethrough, and Clue, QuestStarted and
            // QuestCompleted add a bold heading.
            switch (msgType)
            {
                case ActivityMsgType.Clue:
                    return "<size=30><sprite=2></size>" +
                        "<b>New Clue:</b> " + content;
                case ActivityMsgType.NewTask:
                    return "<size=30><sprite=7></size> " + content;
                case ActivityMsgType.CompletedTask:
                    return "<size=30><sprite=8></size> <s>" + content + "</s>";
                case ActivityMsgType.ItemPickup:
                    return "<size=30><sprite=6></size> Found " + content;
                case ActivityMsgType.Help:
                    return "<size=30><sprite=4></size> " + content;
                case ActivityMsgType.QuestStarted:
                    return "<size=30><sprite=9></size> <b>Case Opened:</b>\n" + content;
                case ActivityMsgType.QuestCompleted:
                    return "<size=30><sprite=10></size> <b>Case Closed:</b>\n" + content;
                default:
                    break;
            }
            // An unlisted category shows the content unchanged, and a null content becomes an
            // empty string.
            return content ?? "";
        }
    }
}
