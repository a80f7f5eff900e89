// Stand-in for NodeCanvas.DialogueTrees: the dialogue tree asset, held by character data and passed to a blackboard.
// Its nodes here are Task Action nodes in a row; StartGraph runs them in order on the agent and blackboard.
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTree : ScriptableObject
    {
        /// <summary>The action tasks of the tree's Task Action nodes, in the order the tree enters them.</summary>
        public List<ActionTask> actions = new List<ActionTask>();

        public bool isRunning { get; private set; }

        /// <summary>
        /// Enters each node in turn: its task ticks once a frame (autoUpdate) until it ends; a failed task stops the
        /// tree. The blackboard's object runs the updates. A tree already running is not started again.
        /// </summary>
        public void StartGraph(Component agent, Blackboard blackboard, bool autoUpdate)
        {
            if (!isRunning)
            {
                isRunning = true;
                blackboard.StartCoroutine(Run(agent, blackboard));
            }
        }

        private IEnumerator Run(Component agent, Blackboard blackboard)
        {
            foreach (ActionTask action in actions)
            {
                Status status = action.Execute(agent, blackboard);
                while (status == Status.Running)
                {
                    yield return null;
                    status = action.Execute(agent, blackboard);
                }
                if (status != Status.Success)
                {
                    break;
                }
            }
            isRunning = false;
        }
    }
}
