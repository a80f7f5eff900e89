// Stand-in for UnityEngine: Application, Screen, Resolution, QualitySettings and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        /// Host side: set by Quit; every url given to OpenURL, in order.
        public static bool HasQuit { get; internal set; }
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// Only records and prints the url; Unity asks the operating system to open it.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        /// Sends OnApplicationQuit to every component in the scenes, raises quitting and sets HasQuit.
        public static void Quit()
        {
            if (HasQuit)
                return;
            // Nothing ends here and the program keeps running, whereas Unity's player shuts down.
            HasQuit = true;
            EngineLoop.Broadcast("OnApplicationQuit");
            quitting?.Invoke();
        }

        internal static void Reset()
        {
            HasQuit = false;
            OpenedURLs.Clear();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static Resolution s_Current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width => s_Current.width;
        public static int height => s_Current.height;
        public static bool fullScreen = true;
        public static Resolution currentResolution => s_Current;

        /// <summary>
        /// Four fixed 60 Hz modes; Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 },
        };

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            s_Current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : 60 };
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1920, 1080, true, 60); }
    }

    public static class QualitySettings
    {
        static int s_Level = 5;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }

        internal static void Reset() { s_Level = 5; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost with the process; Unity saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }
    }
}
