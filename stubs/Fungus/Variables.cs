// Stand-in for Fungus variables (Variable, BooleanVariable... and BooleanData/StringData/IntegerData/FloatData): a
// command field holds either a constant or a reference to a flowchart variable, and Value reads or writes that.
using System;
using UnityEngine;

namespace Fungus
{
    public abstract class Variable : MonoBehaviour
    {
        /// <summary>
        /// Only a key is kept here, unlike Fungus, whose variables also carry a scope (private,
        /// public or global).
        /// </summary>
        [SerializeField] protected string key = "";

        public virtual string Key { get { return key; } set { key = value; } }
    }

    public abstract class VariableBase<T> : Variable
    {
        [SerializeField] protected T value;

        public virtual T Value { get { return value; } set { this.value = value; } }

        public override string ToString()
        {
            return value == null ? "" : value.ToString();
        }
    }

    public class BooleanVariable : VariableBase<bool> { }

    public class StringVariable : VariableBase<string> { }

    public class IntegerVariable : VariableBase<int> { }

    public class FloatVariable : VariableBase<float> { }

    [Serializable]
    public struct BooleanData
    {
        public BooleanVariable booleanRef;
        public bool booleanVal;

        public BooleanData(bool v)
        {
            booleanVal = v;
            booleanRef = null;
        }

        public static implicit operator bool(BooleanData booleanData)
        {
            return booleanData.Value;
        }

        public bool Value
        {
            get { return booleanRef == null ? booleanVal : booleanRef.Value; }
            set { if (booleanRef == null) { booleanVal = value; } else { booleanRef.Value = value; } }
        }

        public string GetDescription()
        {
            return booleanRef == null ? booleanVal.ToString() : booleanRef.Key;
        }
    }

    /// <summary>
    /// Unlike Fungus, StringData, IntegerData and FloatData in this stub have no implicit
    /// conversion to their value type, and only BooleanData has one, so callers read Value.
    /// </summary>
    [Serializable]
    public struct StringData
    {
        public StringVariable stringRef;
        public string stringVal;

        public StringData(string v)
        {
            stringVal = v;
            stringRef = null;
        }

        public string Value
        {
            get { return stringRef == null ? stringVal : stringRef.Value; }
            set { if (stringRef == null) { stringVal = value; } else { stringRef.Value = value; } }
        }

        public string GetDescription()
        {
            return stringRef == null ? (stringVal ?? "") : stringRef.Key;
        }
    }

    [Serializable]
    public struct IntegerData
    {
        public IntegerVariable integerRef;
        public int integerVal;

        public IntegerData(int v)
        {
            integerVal = v;
            integerRef = null;
        }

        public int Value
        {
            get { return integerRef == null ? integerVal : integerRef.Value; }
            set { if (integerRef == null) { integerVal = value; } else { integerRef.Value = value; } }
        }

        public string GetDescription()
        {
            return integerRef == null ? integerVal.ToString() : integerRef.Key;
        }
    }

    [Serializable]
    public struct FloatData
    {
        public FloatVariable floatRef;
        public float floatVal;

        public FloatData(float v)
        {
            floatVal = v;
            floatRef = null;
        }

        public float Value
        {
            get { return floatRef == null ? floatVal : floatRef.Value; }
            set { if (floatRef == null) { floatVal = value; } else { floatRef.Value = value; } }
        }

        public string GetDescription()
        {
            return floatRef == null ? floatVal.ToString() : floatRef.Key;
        }
    }
}
