/*
 * Tracks task progress for the player across three task lists, and clue discovery in a dictionary.
 * A task moves one way, from available to open to completed, driven by per-frame checks of its own
 * `IsVisible` and `IsCompleted` results. `AddTask` instead puts a task straight into the open list
 * and announces it through the GameManager's activity messages.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Sydetec
{
    public class QuestSystem : MonoBehaviour
    {

        /// <summary>
        /// Maps each clue to whether it has been found.
        /// </summary>
        public Dictionary<Clue, bool> currentClues = new Dictionary<Clue, bool>();
        public List<Task> availableTasks = new List<Task>();
        public List<Task> openTasks = new List<Task>();
        public List<Task> completedTasks = new List<Task>();

        /// <summary>
        /// The current state for each quest.
        /// </summary>
        public Dictionary<Quest, QuestState> quests = new Dictionary<Quest, QuestState>();

        // Update is called once per frame
        void Update()
        {
            // Task lists are scanned every frame: visible available tasks move to open, completed
            // open tasks move to completed.
            CheckAvailableTasks();
            CheckOpenTasks();
        }

        public void ChangeQuestState(Quest quest, QuestState state)
        {

        }

        public void ChangeQuestToNextState(Quest quest)
        {

        }

        public void QuestFailed(Quest quest)
        {

        }

        public void QuestCompleted(Quest quest)
        {

        }

        public void OnClueFound(Clue newClue)
        {
            // `newClue` must already be a key, because the dictionary read throws
            // `KeyNotFoundException` for an unknown clue.
            bool state = currentClues[newClue];

            currentClues[newClue] = true;
        }

        void CheckAvailableTasks()
        {
            for (int i = 0; i < availableTasks.Count; i++)
            {
                if (availableTasks[i].IsVisible())
                {
                    OpenTask(availableTasks[i]);
                }
            }
        }

        void CheckOpenTasks()
        {
            for (int i = 0; i < openTasks.Count; i++)
            {
                if (openTasks[i].IsCompleted())
                {
                    CompleteTask(openTasks[i]);
                }
            }
        }

        /// <summary>
        /// Unlike `AddTask`, opening a task from the available list posts no activity message.
        /// </summary>
        public void OpenTask(Task task)
        {

            availableTasks.Remove(task);
            openTasks.Add(task);


        }

        public void AddTask(Task task)
        {
            openTasks.Add(task);
            GameManager.instance.activityMessageController.NewActivityMessage(ActivityMsgType.NewTask, task.text);
        }


        /// <summary>
        /// Removes the first matching entry from the open list and from the available list.
        /// Completed tasks are left alone.
        /// </summary>
        public void CancelTask(Task task)
        {
            for (int i = 0; i < openTasks.Count; i++)
            {
                if (openTasks[i] == task)
                {
                    openTasks.Remove(task);
                    break;
                }
            }

            for (int i = 0; i < availableTasks.Count; i++)
            {
                if (availableTasks[i] == task)
                {
                    availableTasks.Remove(task);
                    break;
                }
            }
        }

        public void CompleteTask(Task task)
        {

            openTasks.Remove(task);
            completedTasks.Add(task);
            // Completion updates the activity message through `ChangeActivityMessage`, whereas
            // `AddTask` posts a new message.
            GameManager.instance.activityMessageController.ChangeActivityMessage(ActivityMsgType.CompletedTask, task.text);
        }






    }

}
