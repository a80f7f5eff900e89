using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Runs a character's actions: Start when added, then each frame Update until IsDone, then End.
    /// One action per type: adding one ends the running action of the same type. Cancelling ends an
    /// action without waiting for IsDone.
    /// </summary>
    public class ActionController : MonoBehaviour
    {
        private List<IAction> actions = new List<IAction>();

        public void AddAction(IAction action)
        {
            CancelAction(action.GetType().ToString());
            actions.Add(action);
            action.Start();
        }

        /// <summary>
        /// True when an action of the same type as the given one is running.
        /// </summary>
        public bool HasAction(IAction action)
        {
            return actions.Exists(a => a.GetType() == action.GetType());
        }

        /// <summary>
        /// Ends the running actions whose type full name is actionType.
        /// </summary>
        public void CancelAction(string actionType)
        {
            foreach (IAction action in actions.ToArray())
            {
                if (action.GetType().ToString() == actionType)
                {
                    actions.Remove(action);
                    action.End();
                }
            }
        }

        public void CancelActions()
        {
            IAction[] cancelled = actions.ToArray();
            actions.Clear();
            foreach (IAction action in cancelled)
            {
                action.End();
            }
        }

        void Update()
        {
            foreach (IAction action in actions.ToArray())
            {
                // An action may have been cancelled by another one during this loop.
                if (!actions.Contains(action))
                    continue;

                if (action.IsDone())
                {
                    actions.Remove(action);
                    action.End();
                }
                else
                {
                    action.Update();
                }
            }
        }
    }
}
