/*
 * Describes a task asset whose visibility and completion are worked out from the clues the quest
 * system holds right now. Both checks follow the same pattern. A rule of ExternalTrigger makes the
 * check return false. Otherwise the task counts as shown, or as completed, once any single
 * ClueTrigger in the matching list fires against the current clues.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    [CreateAssetMenu(fileName = "Task", menuName = "Game/Task", order = 3)]
    public class Task : ScriptableObject
    {
        [Tooltip("The task title needs to be a unique name")]
        public string title = "New Task";
        [TextArea(2, 3)]
        public string text = "";
        public TaskRule findRule;
        public TaskRule completeRule;
        public List<ClueTrigger> showClues = new List<ClueTrigger>();
        public List<ClueTrigger> completeClues = new List<ClueTrigger>();

        /// <summary>
        /// An empty showClues list keeps the task hidden, and an empty completeClues list keeps it
        /// open.
        /// </summary>
        public bool IsVisible()
        {
            if (findRule == TaskRule.ExternalTrigger)
            {
                return false;
            }
            for (int i = 0; i < showClues.Count; i++)
            {
                if (showClues[i].Trigger(GameManager.instance.questSystem.currentClues))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsCompleted()
        {
            if (completeRule == TaskRule.ExternalTrigger)
            {
                return false;
            }
            for (int i = 0; i < completeClues.Count; i++)
            {
                if (completeClues[i].Trigger(GameManager.instance.questSystem.currentClues))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
