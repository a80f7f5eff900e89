/*
 * Fungus command that adds, completes or cancels one task through the game manager's quest system,
 * chosen by the action field, then continues the block.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Narrative", "Task", "Add/Complete/Cancel tasks")]
    public class QuestTask : Command
    {
        /// <summary>
        /// Picks which quest system call OnEnter makes; the summary's wording follows the same
        /// choice.
        /// </summary>
        [Tooltip("Menu Dialog to clear the options on")]
        [SerializeField]
        protected TaskAction action;

        /// <summary>
        /// The task handed to the quest system, whose title the summary shows.
        /// </summary>
        [Tooltip("Menu Dialog to clear the options on")]
        [SerializeField]
        protected Sydetec.Task task;

        public override void OnEnter()
        {
            // The task is passed on as it is, even when none is selected. An action outside the
            // three cases makes no call and still continues.
            switch (action)
            {
                case TaskAction.Add:
                    GameManager.instance.questSystem.AddTask(task);
                    break;
                case TaskAction.Complete:
                    GameManager.instance.questSystem.CompleteTask(task);
                    break;
                case TaskAction.Cancel:
                    GameManager.instance.questSystem.CancelTask(task);
                    break;
            }

            Continue();
        }

        public override string GetSummary()
        {
            // A missing task is reported first, so the title is read only when a task is set. For
            // example, Complete with the title "Find key" gives "Complete 'Find key'".
            if (task == null)
            {
                return "Error: No task selected";
            }

            switch (action)
            {
                case TaskAction.Add:
                    return "Add '" + task.title + "'";
                case TaskAction.Complete:
                    return "Complete '" + task.title + "'";
                case TaskAction.Cancel:
                    return "Cancel '" + task.title + "'";
                default:
                    return "";
            }
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
