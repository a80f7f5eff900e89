// Stand-in for Fungus (Command, CommandInfoAttribute, ILocalizable, While, End): the base of flowchart commands. A
// command runs when its Block reaches it (OnEnter) and hands on with Continue(); the game's own commands derive from it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText, int priority = 0) { }
    }

    public interface ILocalizable
    {
        string GetStandardText();
        void SetStandardText(string standardText);
        string GetDescription();
        string GetStringId();
    }

    public abstract class Command : MonoBehaviour
    {
        [SerializeField] protected int itemId = -1;
        [SerializeField] protected int indentLevel;

        public virtual int IndentLevel { get { return indentLevel; } set { indentLevel = value; } }
        public virtual int CommandIndex { get; set; }
        public virtual bool IsExecuting { get; set; }
        public virtual Block ParentBlock { get; set; }

        public virtual Flowchart GetFlowchart()
        {
            var flowchart = GetComponent<Flowchart>();
            if (flowchart == null && transform.parent != null)
            {
                flowchart = transform.parent.GetComponent<Flowchart>();
            }
            return flowchart;
        }

        public virtual void Execute()
        {
            OnEnter();
        }

        public virtual void Continue()
        {
            Continue(CommandIndex + 1);
        }

        /// <summary>Ends this command and lets the block go on at nextCommandIndex (past the end finishes the block).</summary>
        public virtual void Continue(int nextCommandIndex)
        {
            OnExit();
            if (ParentBlock != null && IsExecuting)
            {
                ParentBlock.JumpToCommandIndex = nextCommandIndex;
            }
        }

        public virtual void OnEnter() { }

        public virtual void OnExit() { }

        public virtual void OnReset() { }

        public virtual void OnStopExecuting() { }

        public virtual void GetConnectedBlocks(ref List<Block> connectedBlocks) { }

        public virtual bool HasReference(Variable variable)
        {
            return false;
        }

        public virtual string GetSummary()
        {
            return "";
        }

        public virtual Color GetButtonColor()
        {
            return Color.white;
        }

        public virtual string GetFlowchartLocalizationId()
        {
            return GetFlowchart().GetName();
        }
    }

    /// <summary>Loops the commands up to its End (same indent) while condition holds.</summary>
    [CommandInfo("Flow", "While", "Continuously loop through a block of commands while the condition is true.")]
    public class While : Command
    {
        [SerializeField] protected BooleanData condition = new BooleanData(true);

        public override void OnEnter()
        {
            if (condition.Value)
            {
                Continue();
                return;
            }
            var commands = ParentBlock.CommandList;
            for (int i = CommandIndex + 1; i < commands.Count; i++)
            {
                if (commands[i] is End && commands[i].IndentLevel == IndentLevel)
                {
                    Continue(i + 1);
                    return;
                }
            }
            Continue(commands.Count);
        }
    }

    /// <summary>Closes a While: jumps back to the nearest While above at the same indent.</summary>
    [CommandInfo("Flow", "End", "Marks the end of a conditional block.")]
    public class End : Command
    {
        public override void OnEnter()
        {
            for (int i = CommandIndex - 1; i >= 0; i--)
            {
                if (ParentBlock.CommandList[i] is While && ParentBlock.CommandList[i].IndentLevel == IndentLevel)
                {
                    Continue(i);
                    return;
                }
            }
            Continue();
        }
    }
}
