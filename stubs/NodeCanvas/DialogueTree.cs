// Stand-in for NodeCanvas.DialogueTrees: the dialogue tree asset, held by character data and passed to a blackboard.
// Its nodes here are Task Action nodes in a row; StartGraph runs them in order on the agent and blackboard, updated by a
// runner on the agent's object that stops the running task when that object goes away, as a graph owner stops its graph.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTree : ScriptableObject
    {
        /// <summary>The action tasks of the tree's Task Action nodes, in the order the tree enters them.</summary>
        public List<ActionTask> actions = new List<ActionTask>();

        public bool isRunning { get; internal set; }

        /// <summary>
        /// Enters each node in turn: its task ticks once a frame (autoUpdate) until it ends; a failed task stops the
        /// tree. A tree already running is not started again.
        /// </summary>
        public void StartGraph(Component agent, Blackboard blackboard, bool autoUpdate)
        {
            if (!isRunning)
            {
                isRunning = true;
                agent.gameObject.AddComponent<DialogueTreeRunner>().Begin(this, agent, blackboard);
            }
        }
    }

    /// <summary>Updates a started tree on its agent's object; removed when the tree ends.</summary>
    public class DialogueTreeRunner : MonoBehaviour
    {
        DialogueTree tree;
        Component agent;
        Blackboard blackboard;
        int node;

        internal void Begin(DialogueTree tree, Component agent, Blackboard blackboard)
        {
            this.tree = tree;
            this.agent = agent;
            this.blackboard = blackboard;
            Tick();
        }

        void Update()
        {
            if (tree != null)
            {
                Tick();
            }
        }

        /// <summary>Ticks the node's task; when it succeeds the tree enters the next node in the same tick.</summary>
        void Tick()
        {
            while (node < tree.actions.Count)
            {
                Status status = tree.actions[node].Execute(agent, blackboard);
                if (status == Status.Running)
                {
                    return;
                }
                if (status != Status.Success)
                {
                    break;
                }
                node++;
            }
            End();
        }

        void OnDisable()
        {
            if (tree != null)
            {
                tree.actions[node].Interrupt();
                End();
            }
        }

        void End()
        {
            tree.isRunning = false;
            tree = null;
            Destroy(this);
        }
    }
}
