// Stand-in for UnityEngine.Serialization: FormerlySerializedAs (plain marker).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// Unlike Unity, oldName is not kept.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
