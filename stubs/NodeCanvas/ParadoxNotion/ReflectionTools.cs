// Stand-in for ParadoxNotion (NodeCanvas reflection helpers): lists a task's fields so its BBParameters can be bound.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ParadoxNotion
{
    public static class ReflectionTools
    {
        /// <summary>Every instance field of the type and its base types, public or not.</summary>
        public static List<FieldInfo> RTGetFields(this Type type)
        {
            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            return fields;
        }
    }
}
