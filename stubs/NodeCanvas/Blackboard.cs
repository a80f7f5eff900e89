// Stand-in for NodeCanvas.Framework (Blackboard, Variable, BBParameter): named variables on a component, and task
// parameters bound to them by name so that reads and writes go to the blackboard variable.
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>
    /// Keeps named, typed variables in a dictionary on a Blackboard component and lets
    /// BBParameter&lt;T&gt; read and write them by name once Bind has given it a blackboard; a
    /// parameter with an empty name keeps its own local value instead. Variable&lt;T&gt; holds the
    /// value, and its boxed setter turns a value of another type into default(T). When the weak
    /// reference from the constructor points at another object, the variables getter swaps in JSON
    /// clones of the variables. Reading a missing or mismatched variable gives default(T), and
    /// writing adds a variable of type T in its place.
    /// </summary>
    public abstract class Variable
    {
        public abstract Type varType { get; }

        public object value
        {
            get { return GetValueBoxed(); }
            set { SetValueBoxed(value); }
        }

        protected abstract object GetValueBoxed();
        protected abstract void SetValueBoxed(object value);
    }

    public class Variable<T> : Variable
    {
        private T _value;

        public override Type varType { get { return typeof(T); } }

        public new T value
        {
            get { return _value; }
            set { _value = value; }
        }

        protected override object GetValueBoxed()
        {
            return _value;
        }

        protected override void SetValueBoxed(object newValue)
        {
            _value = newValue is T t ? t : default(T);
        }
    }

    public class Blackboard : MonoBehaviour
    {
        private Dictionary<string, Variable> _variables = new Dictionary<string, Variable>();
        private WeakReference _owner;

        public Blackboard()
        {
            _owner = new WeakReference(this);
        }

        /// <summary>The variables by name. A clone made by Instantiate gets its own copies of the original's variables.</summary>
        public Dictionary<string, Variable> variables
        {
            get
            {
                if (!ReferenceEquals(_owner.Target, this))
                {
                    var copy = new Dictionary<string, Variable>();
                    foreach (var pair in _variables)
                    {
                        copy[pair.Key] = JSONSerializer.Clone(pair.Value);
                    }
                    _variables = copy;
                    _owner = new WeakReference(this);
                }
                return _variables;
            }
        }

        public Variable AddVariable(string varName, Type type)
        {
            var variable = (Variable)Activator.CreateInstance(typeof(Variable<>).MakeGenericType(type));
            variables[varName] = variable;
            return variable;
        }

        public Variable<T> AddVariable<T>(string varName, T value)
        {
            var variable = (Variable<T>)AddVariable(varName, typeof(T));
            variable.value = value;
            return variable;
        }

        /// <summary>The variable of that name, or null when there is none (or its type cannot hold ofType).</summary>
        public Variable GetVariable(string varName, Type ofType = null)
        {
            Variable variable;
            if (varName == null || !variables.TryGetValue(varName, out variable))
            {
                return null;
            }
            return ofType == null || variable.varType.IsAssignableFrom(ofType) || ofType.IsAssignableFrom(variable.varType) ? variable : null;
        }

        public Variable<T> GetVariable<T>(string varName)
        {
            return GetVariable(varName) as Variable<T>;
        }

        public T GetVariableValue<T>(string varName)
        {
            var variable = GetVariable(varName);
            return variable != null && variable.value is T t ? t : default(T);
        }

        /// <summary>Sets the variable, or adds one of the value's type when there is none of that name.</summary>
        public Variable SetVariableValue(string varName, object value)
        {
            var variable = GetVariable(varName);
            if (variable == null || (value != null && !variable.varType.IsInstanceOfType(value)))
            {
                variable = AddVariable(varName, value != null ? value.GetType() : typeof(object));
            }
            variable.value = value;
            return variable;
        }
    }

    public abstract class BBParameter
    {
        /// <summary>Name of the blackboard variable this parameter reads and writes; empty for a local value.</summary>
        public string name;

        public Blackboard bb { get; private set; }

        public abstract Type varType { get; }

        public bool useBlackboard { get { return !string.IsNullOrEmpty(name); } }

        protected Variable varRef
        {
            get { return bb != null && useBlackboard ? bb.GetVariable(name, varType) : null; }
        }

        public void Bind(Blackboard blackboard)
        {
            bb = blackboard;
        }
    }

    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        private T _value;

        public BBParameter() { }

        public BBParameter(T value)
        {
            _value = value;
        }

        public override Type varType { get { return typeof(T); } }

        public T value
        {
            get
            {
                if (useBlackboard)
                {
                    var variable = varRef;
                    return variable != null && variable.value is T t ? t : default(T);
                }
                return _value;
            }
            set
            {
                if (useBlackboard && bb != null)
                {
                    // Writing to a name the blackboard lacks adds the variable there, as NodeCanvas does.
                    (varRef ?? bb.AddVariable(name, typeof(T))).value = value;
                    return;
                }
                _value = value;
            }
        }

        public bool isNull
        {
            get { return value == null || (value is UnityEngine.Object o && o == null); }
        }

        public static implicit operator BBParameter<T>(T value)
        {
            return new BBParameter<T>(value);
        }

        public override string ToString()
        {
            if (useBlackboard)
            {
                return "$" + name;
            }
            return isNull ? "NULL" : value.ToString();
        }
    }
}
