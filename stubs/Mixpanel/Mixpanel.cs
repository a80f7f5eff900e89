// Stand-in for the Mixpanel Unity SDK (namespace mixpanel): the calls do nothing; nothing is sent.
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
        public static void Init() { }
        public static void Disable() { }
        public static void ClearTimedEvents() { }
        public static void Identify(string uniqueId) { }
        public static void Register(string key, Value value) { }
        public static void StartTimedEvent(string eventName) { }
        public static void Flush() { }
        public static void Track(string eventName) { }
        public static void Track(string eventName, Value properties) { }
    }
}
