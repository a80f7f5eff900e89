/*
 * Keeps one multicast Action<EventData> per name, combined with + and -. Unlike GenericEvents, a
 * listener added twice is called twice and must be removed twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Interactions keyed by name, such as "&lt;unique_name&gt;-StartDialogue".
    /// </summary>
    public class InteractionEvents
    {
        private static Dictionary<string, Action<EventData>> listeners = new Dictionary<string, Action<EventData>>();

        public static void StartListening(string eventName, Action<EventData> listener)
        {
            // For a new name TryGetValue leaves action null, and null + listener gives just the
            // listener.
            listeners.TryGetValue(eventName, out Action<EventData> action);
            listeners[eventName] = action + listener;
        }

        public static void StopListening(string eventName, Action<EventData> listener)
        {
            // Removing the last listener stores null under the name, which is why Trigger checks
            // for null.
            if (listeners.TryGetValue(eventName, out Action<EventData> action))
                listeners[eventName] = action - listener;
        }

        public static void Trigger(string eventName, EventData data)
        {
            if (listeners.TryGetValue(eventName, out Action<EventData> action) && action != null)
                action(data);
        }
    }

    /// <summary>
    /// The object that started an interaction.
    /// </summary>
    public class EventData
    {
        public GameObject sender;

        public EventData(GameObject sender)
        {
            this.sender = sender;
        }
    }
}
