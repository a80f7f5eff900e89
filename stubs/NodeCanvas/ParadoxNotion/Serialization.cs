// Stand-in for ParadoxNotion.Serialization (NodeCanvas serializer): copies blackboard variables when a Blackboard is cloned.
using System.Reflection;

namespace ParadoxNotion.Serialization
{
    public static class JSONSerializer
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A shallow copy of the object (the real one round-trips through JSON).</summary>
        public static T Clone<T>(T original) where T : class
        {
            return original == null ? null : (T)memberwiseClone.Invoke(original, null);
        }
    }
}
