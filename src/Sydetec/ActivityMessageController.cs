/*
 * Keeps the history of activity messages and the UI entries that show them. NewActivityMessage
 * gives each message the next id, stores it and spawns a UI entry from the prefab.
 * ChangeActivityMessage finds a stored message by its raw text and rebuilds it with a new category
 * but the same id. It moves the rebuilt message to the end of the history and refreshes every live
 * UI entry that shows the same raw text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    public class ActivityMessageController : MonoBehaviour
    {
        public List<ActivityMessage> messages;
        public List<ActivityMessageUi> activeMessages;
        public Transform activityMessagesContainer;
        public GameObject activityMessageUiPrefab;
        /// <summary>
        /// Increased before each use, so the first message gets id 1, and ids are never given out
        /// twice by this counter.
        /// </summary>
        public int msgId { get; private set; }

        public void NewActivityMessage(ActivityMsgType msgType, string msg)
        {
            msgId += 1;
            ActivityMessage newActivityMessage = new ActivityMessage(msgId,
                msgType, msg);
            messages.Add(newActivityMessage);

            ActivityMessageUi newMessageUi = Instantiate(activityMessageUiPrefab,
                activityMessagesContainer).GetComponent<ActivityMessageUi>();

            newMessageUi.Setup(newActivityMessage);
            activeMessages.Add(newMessageUi);
        }

        public void ChangeActivityMessage(ActivityMsgType msgType, string msg)
        {
            ActivityMessage messageToChange = null;

            // The loop does not stop at the first match, so when raw texts repeat, the last
            // matching entry is the one changed.
            for (int i = 0; i < messages.Count; i++)
            {
                if(messages[i].originalText == msg)
                {
                    messageToChange = messages[i];
                }
            }

            if(messageToChange == null)
            {
                Debug.LogError("Message was not found!");
                return;
            }

            ActivityMessage newMessage = new ActivityMessage(messageToChange.id,
                msgType, msg);

            // Removing and then adding moves the changed message to the end of the history list.
            messages.Remove(messageToChange);
            messages.Add(newMessage);

            // Entries that faded out or were clicked away have destroyed themselves; they leave the
            // list first.
            activeMessages.RemoveAll(m => m == null);
            for (int i = 0; i < activeMessages.Count; i++)
            {
                // Every live entry showing the same raw text is set up again, so it picks up the
                // new category's markup.
                if(activeMessages[i].message.originalText == newMessage.originalText)
                {
                    activeMessages[i].Setup(newMessage);
                }
            }
        }
    }
}
