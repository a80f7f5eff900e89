// Stand-in for Fungus.Block: runs its commands in order, each from OnEnter until it calls Continue(); a command that
// has not continued yet (waiting for a click, a menu choice...) keeps the block executing until it does or Stop().
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Block : MonoBehaviour
    {
        [SerializeField] protected string blockName = "New Block";
        [SerializeField] protected List<Command> commandList = new List<Command>();

        protected int executionCount;
        protected bool executing;
        protected bool stepping;
        protected int jumpToCommandIndex = -1;
        protected Command activeCommand;
        protected Action onComplete;

        public virtual string BlockName { get { return blockName; } set { blockName = value; } }
        public virtual List<Command> CommandList { get { return commandList; } }

        /// <summary>Set by Command.Continue: the index to run next; resumes the block when it was waiting.</summary>
        public virtual int JumpToCommandIndex
        {
            get { return jumpToCommandIndex; }
            set
            {
                jumpToCommandIndex = value;
                if (executing && !stepping)
                {
                    RunCommands();
                }
            }
        }

        public virtual int GetExecutionCount()
        {
            return executionCount;
        }

        public virtual bool IsExecuting()
        {
            return executing;
        }

        public virtual Flowchart GetFlowchart()
        {
            return GetComponent<Flowchart>();
        }

        /// <summary>Host side (the editor's "add command"): adds a command of type T on this object at the end of the list.</summary>
        public virtual T AddCommand<T>() where T : Command
        {
            var command = gameObject.AddComponent<T>();
            command.ParentBlock = this;
            command.CommandIndex = commandList.Count;
            commandList.Add(command);
            return command;
        }

        public virtual bool Execute(int commandIndex = 0, Action onComplete = null)
        {
            if (executing)
            {
                Debug.LogWarning(BlockName + " cannot be called again as it hasn't finished executing yet.");
                return false;
            }
            for (int i = 0; i < commandList.Count; i++)
            {
                commandList[i].ParentBlock = this;
                commandList[i].CommandIndex = i;
            }
            executionCount++;
            executing = true;
            this.onComplete = onComplete;
            jumpToCommandIndex = commandIndex;
            RunCommands();
            return true;
        }

        protected virtual void RunCommands()
        {
            stepping = true;
            while (executing && jumpToCommandIndex >= 0)
            {
                int i = jumpToCommandIndex;
                jumpToCommandIndex = -1;
                if (activeCommand != null)
                {
                    activeCommand.IsExecuting = false;
                }
                if (i >= commandList.Count)
                {
                    stepping = false;
                    Finish();
                    return;
                }
                activeCommand = commandList[i];
                activeCommand.IsExecuting = true;
                activeCommand.Execute();
            }
            stepping = false;
        }

        protected virtual void Finish()
        {
            executing = false;
            activeCommand = null;
            var callback = onComplete;
            onComplete = null;
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>Stops at once: the waiting command gets OnStopExecuting and a later Continue from it is ignored.</summary>
        public virtual void Stop()
        {
            if (!executing)
            {
                return;
            }
            var command = activeCommand;
            executing = false;
            activeCommand = null;
            jumpToCommandIndex = -1;
            onComplete = null;
            if (command != null)
            {
                command.IsExecuting = false;
                command.OnStopExecuting();
            }
        }
    }
}
