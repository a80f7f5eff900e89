// Stand-in for the Mixpanel Unity SDK (namespace mixpanel): records every call in memory and sends nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace mixpanel
{
    // A property value, or a bag of named values.
    public class Value
    {
        readonly object data;
        readonly Dictionary<string, Value> bag = new Dictionary<string, Value>();

        public Value()
        {
        }

        Value(object data)
        {
            this.data = data;
        }

        public Value this[string key]
        {
            get { return bag[key]; }
            set { bag[key] = value; }
        }

        public static implicit operator Value(int v) { return new Value(v); }
        public static implicit operator Value(float v) { return new Value(v); }
        public static implicit operator Value(string v) { return new Value(v); }

        public override string ToString()
        {
            if (data is string)
            {
                return "\"" + data + "\"";
            }
            if (data != null)
            {
                return System.Convert.ToString(data, CultureInfo.InvariantCulture);
            }
            return "{" + string.Join(", ", bag.Select(p => "\"" + p.Key + "\": " + p.Value)) + "}";
        }
    }

    public static class Mixpanel
    {
        // Host side: what the game asked Mixpanel to do.
        public static readonly List<KeyValuePair<string, Value>> Tracked = new List<KeyValuePair<string, Value>>();
        public static readonly Dictionary<string, Value> SuperProperties = new Dictionary<string, Value>();
        public static readonly List<string> TimedEvents = new List<string>();
        public static string DistinctId;
        public static bool Initialized;
        public static bool Disabled;
        public static int Flushes;

        public static void Init() { Initialized = true; Disabled = false; }
        public static void Disable() { Disabled = true; }
        public static void ClearTimedEvents() { TimedEvents.Clear(); }
        public static void Identify(string uniqueId) { DistinctId = uniqueId; }
        public static void Register(string key, Value value) { SuperProperties[key] = value; }
        public static void StartTimedEvent(string eventName) { TimedEvents.Add(eventName); }
        public static void Flush() { Flushes++; }
        public static void Track(string eventName) { Track(eventName, new Value()); }

        public static void Track(string eventName, Value properties)
        {
            // A timed event is only dropped from the list here, unlike the Mixpanel SDK, which
            // adds the elapsed time as a $duration property and merges the registered super
            // properties into each tracked event; Tracked holds only the properties passed in.
            TimedEvents.Remove(eventName);
            Tracked.Add(new KeyValuePair<string, Value>(eventName, properties));
        }
    }
}
