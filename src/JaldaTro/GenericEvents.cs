/*
 * One shared dictionary maps each name to a list of delegates of any of the four payload types.
 * Add and Remove edit that list, while Get copies out only the listeners of the exact delegate
 * type a Trigger overload needs. Each payloaded Trigger first calls its typed listeners and then
 * the plain Trigger for the same name.
 */
using System;
using System.Collections.Generic;

namespace JaldaTro
{
    /// <summary>
    /// Events keyed by name, with no payload or an (int), (string, int) or (float, float) payload.
    /// A listener is kept once however often it is added; a trigger calls the listeners present when
    /// it starts, so handlers may add or remove listeners. A payloaded trigger also calls the
    /// listeners without payload of that name.
    /// </summary>
    public static class GenericEvents
    {
        /// <summary>
        /// One list per name may mix listeners of all four payload types; Get filters them by type
        /// at trigger time.
        /// </summary>
        private static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public static void StartListening(string eventName, Action listener) { Add(eventName, listener); }
        public static void StartListening(string eventName, Action<int> listener) { Add(eventName, listener); }
        public static void StartListening(string eventName, Action<string, int> listener) { Add(eventName, listener); }
        public static void StartListening(string eventName, Action<float, float> listener) { Add(eventName, listener); }

        public static void StopListening(string eventName, Action listener) { Remove(eventName, listener); }
        public static void StopListening(string eventName, Action<int> listener) { Remove(eventName, listener); }
        public static void StopListening(string eventName, Action<string, int> listener) { Remove(eventName, listener); }
        public static void StopListening(string eventName, Action<float, float> listener) { Remove(eventName, listener); }

        public static void Trigger(string eventName)
        {
            foreach (Action action in Get<Action>(eventName))
                action();
        }

        public static void Trigger(string eventName, int value)
        {
            foreach (Action<int> action in Get<Action<int>>(eventName))
                action(value);
            // Listeners registered as Action run here too, but a plain Trigger(eventName) never
            // reaches Action<int> listeners.
            Trigger(eventName);
        }

        public static void Trigger(string eventName, string text, int value)
        {
            foreach (Action<string, int> action in Get<Action<string, int>>(eventName))
                action(text, value);
            Trigger(eventName);
        }

        public static void Trigger(string eventName, float value1, float value2)
        {
            foreach (Action<float, float> action in Get<Action<float, float>>(eventName))
                action(value1, value2);
            Trigger(eventName);
        }

        private static void Add(string eventName, Delegate listener)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                list = new List<Delegate>();
                listeners[eventName] = list;
            }
            // Contains uses delegate equality (same method, same target), so a new delegate for an
            // already added method is not added again, and StopListening can remove it with a
            // fresh delegate.
            if (!list.Contains(listener))
                list.Add(listener);
        }

        private static void Remove(string eventName, Delegate listener)
        {
            List<Delegate> list;
            // An unknown name or listener is ignored; a list emptied here stays in the dictionary.
            if (listeners.TryGetValue(eventName, out list))
                list.Remove(listener);
        }

        private static List<T> Get<T>(string eventName) where T : Delegate
        {
            List<T> result = new List<T>();
            List<Delegate> list;
            if (listeners.TryGetValue(eventName, out list))
            {
                foreach (Delegate listener in list)
                {
                    // The type test keeps payload types apart: an Action<int> listener is never
                    // returned as Action or Action<string, int>.
                    if (listener is T typed)
                        result.Add(typed);
                }
            }
            // A new list each call, so changes to listeners during a Trigger loop do not affect
            // that loop; an unknown name yields an empty list.
            return result;
        }
    }
}
