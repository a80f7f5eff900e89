/*
 * Wraps the Mixpanel SDK behind static calls. A singleton component initializes Mixpanel in Awake,
 * optionally clearing timed events first, and disables it on quit. The Track overloads send only
 * while trackEvents is on and log only while debugEvents is on, and both flags read as false when
 * no instance exists. Identify, Register, StartTimedEvent and Flush pass straight to Mixpanel
 * without either check.
 */
using mixpanel;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.Utilities
{
    public class Analytics : MonoBehaviour
    {
        public static Analytics instance;
        public bool trackEvents = true;
        public bool debugEvents = true;
        public bool clearEventsOnStart = false;

        private void OnApplicationQuit()
        {
            Mixpanel.Disable();
        }
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component and does not end Awake, so the lines
                // below still run for a duplicate.
                Destroy(this);
            }

            if (clearEventsOnStart)
            {
                Mixpanel.ClearTimedEvents();
            }
            Mixpanel.Init();
        }

        public static bool IsTracking()
        {
            if (instance != null)
            {
                return instance.trackEvents;
            }
            else
            {
                return false;
            }
        }
        public static bool ShowDebug()
        {
            if (instance != null)
            {
                return instance.debugEvents;
            }
            else
            {
                return false;
            }
        }

        public static void Identify(string playerID)
        {
            Mixpanel.Identify(playerID);
        }

        public static void Register(string propertieTitle, int propertyValue)
        {
            Mixpanel.Register(propertieTitle, propertyValue);
        }

        public static void Register(string propertieTitle, float propertyValue)
        {
            Mixpanel.Register(propertieTitle, propertyValue);
        }

        public static void Register(string propertieTitle, string propertyValue)
        {
            Mixpanel.Register(propertieTitle, propertyValue);
        }

        public static void StartTimedEvent(string title)
        {
            Mixpanel.StartTimedEvent(title);
        }

        public static void Flush()
        {
            Mixpanel.Flush();
        }
        /// <summary>
        /// The send and the debug log are checked separately, so with tracking off an event is
        /// still logged when debugEvents is on.
        /// </summary>
        public static void Track(string eventTitle)
        {
            if (IsTracking())
            {
                Mixpanel.Track(eventTitle);
            }
            if (ShowDebug())
            {
                Debug.Log("Tracking event '" + eventTitle + "'");
            }
        }

        public static void Track(string eventTitle, Value props)
        {
            if (IsTracking())
            {
                Mixpanel.Track(eventTitle, props);
            }
            if (ShowDebug())
            {
                Debug.Log("Tracking event '" + eventTitle + "', " + props);
            }
        }

        public static void Track(string eventTitle, Dictionary<string, object> dictionary)
        {
            // Unlike the other Track overloads, this one returns before logging when tracking is
            // off.
            if (!IsTracking())
            {
                return;
            }
            Value propertyValues = new Value();
            foreach (KeyValuePair<string, object> entry in dictionary)
            {
                // Types are compared exactly, so entries of any other type, such as long, double
                // or bool, are left out of the properties rather than converted.
                if (entry.Value.GetType() == typeof(int))
                {
                    propertyValues[entry.Key] = (int)entry.Value;
                }
                else if (entry.Value.GetType() == typeof(string))
                {
                    propertyValues[entry.Key] = (string)entry.Value;
                }
                else if (entry.Value.GetType() == typeof(float))
                {
                    propertyValues[entry.Key] = (float)entry.Value;
                }
            }
            Mixpanel.Track(eventTitle, propertyValues);
            if (ShowDebug())
            {
                Debug.Log("Tracking event '" + eventTitle + "', " + propertyValues);
            }
        }

    }
}
