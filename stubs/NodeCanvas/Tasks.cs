// Stand-in for NodeCanvas.Framework (Task, ActionTask, ConditionTask, Status): runs a task the way a graph node does.
// Host side: call ActionTask.Execute(agent, blackboard) once per tick while it returns Status.Running, and Interrupt()
// to stop it early; ConditionTask.Check(agent, blackboard) evaluates a condition.
using System;
using System.Reflection;
using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
        Resting = 3
    }

    /// <summary>On a BBParameter field: the parameter is always a blackboard variable.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BlackboardOnlyAttribute : Attribute { }

    public abstract class Task
    {
        private Blackboard boundBlackboard;
        private bool initialized;

        protected Task()
        {
            // A task is created by a graph with every BBParameter field filled in; null ones get an unbound parameter.
            foreach (var field in GetType().RTGetFields())
            {
                if (typeof(BBParameter).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.GetValue(this) == null)
                {
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        public string name { get { return GetType().Name; } }

        protected virtual string info { get { return name; } }

        /// <summary>Called once before the first run; a returned string is an error that fails the task.</summary>
        protected virtual string OnInit()
        {
            return null;
        }

        /// <summary>
        /// Binds the task to its agent and blackboard. A BBParameter with no name (null) takes its field's name when the
        /// field is [BlackboardOnly] or the blackboard has a variable of that name; named ones then read and write that
        /// variable; an empty name keeps the parameter's own value.
        /// </summary>
        protected bool Set(Component newAgent, Blackboard newBlackboard)
        {
            if (!ReferenceEquals(newBlackboard, boundBlackboard))
            {
                boundBlackboard = newBlackboard;
                foreach (var field in GetType().RTGetFields())
                {
                    var parameter = field.GetValue(this) as BBParameter;
                    if (parameter == null)
                    {
                        continue;
                    }
                    if (parameter.name == null && newBlackboard != null
                        && (field.IsDefined(typeof(BlackboardOnlyAttribute)) || newBlackboard.GetVariable(field.Name) != null))
                    {
                        parameter.name = field.Name;
                    }
                    parameter.Bind(newBlackboard);
                }
            }
            if (!initialized)
            {
                initialized = true;
                string error = OnInit();
                if (error != null)
                {
                    Debug.LogError("Task " + name + ": " + error);
                    initialized = false;
                    return false;
                }
            }
            return true;
        }
    }

    public abstract class ActionTask : Task
    {
        private bool executing, latch;

        public Status status { get; private set; } = Status.Resting;

        /// <summary>
        /// One tick: when not running, binds, starts (OnExecute) and, if still running, updates in the same tick;
        /// when running, calls OnUpdate. Returns the status after the tick; an action ended between ticks (by an event)
        /// reports that end on the next tick instead of starting again.
        /// </summary>
        public Status Execute(Component agent, Blackboard blackboard)
        {
            if (latch)
            {
                latch = false;
                return status;
            }
            executing = true;
            try
            {
                return Tick(agent, blackboard);
            }
            finally
            {
                executing = false;
            }
        }

        private Status Tick(Component agent, Blackboard blackboard)
        {
            if (status == Status.Running)
            {
                OnUpdate();
                return status;
            }
            if (!Set(agent, blackboard))
            {
                status = Status.Failure;
                return status;
            }
            status = Status.Running;
            OnExecute();
            if (status == Status.Running)
            {
                OnUpdate();
            }
            return status;
        }

        /// <summary>Stops a running action from outside (the graph moved on): status Resting, then OnStop.</summary>
        public void Interrupt()
        {
            latch = false;
            if (status != Status.Running)
            {
                return;
            }
            status = Status.Resting;
            OnStop();
        }

        /// <summary>Ends a running action with success or failure and calls OnStop; does nothing when not running.</summary>
        public void EndAction(bool success)
        {
            if (status != Status.Running)
            {
                return;
            }
            status = success ? Status.Success : Status.Failure;
            latch = !executing;
            OnStop();
        }

        protected virtual void OnExecute() { }

        protected virtual void OnUpdate() { }

        protected virtual void OnStop() { }
    }

    public abstract class ConditionTask : Task
    {
        /// <summary>Binds like an action, then returns OnCheck().</summary>
        public bool Check(Component agent, Blackboard blackboard)
        {
            return Set(agent, blackboard) && OnCheck();
        }

        protected virtual bool OnCheck()
        {
            return true;
        }
    }
}
