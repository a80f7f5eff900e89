/*
 * Keeps named story variables in four typed dictionaries and reads or writes them by key. Each
 * getter indexes its dictionary directly, so reading a key that was never set throws
 * KeyNotFoundException instead of giving a default. Each setter assigns through the indexer, which
 * adds a missing key or overwrites an existing one.
 */
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using Sirenix.OdinInspector;
using System.Xml.Serialization;

namespace Sydetec
{
    public class StoryController : SerializedMonoBehaviour
    {
        /// <summary>
        /// The four dictionaries are separate, so one key can name a bool and a string at the same
        /// time without conflict.
        /// </summary>
        public Dictionary<string, bool> booleans = new Dictionary<string, bool>();
        public Dictionary<string, string> strings = new Dictionary<string, string>();
        public Dictionary<string, int> integers = new Dictionary<string, int>();
        public Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool GetBool(string key)
        {
            return booleans[key];
        }

        public void SetBool(string key, bool value)
        {
            booleans[key] = value;
        }

        public string GetString(string key)
        {
            return strings[key];
        }

        public void SetString(string key, string value)
        {
            strings[key] = value;
        }

        public int GetInt(string key)
        {
            return integers[key];
        }

        public void SetInt(string key, int value)
        {
            integers[key] = value;
        }

        public float GetFloat(string key)
        {
            return floats[key];
        }

        public void SetFloat(string key, float value)
        {
            floats[key] = value;
        }
    }
}
