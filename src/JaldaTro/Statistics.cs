/*
 * Scene singleton holding the StatisticData entries that other components read and change through
 * GetData by title. In Awake a second copy destroys its own GameObject, and the kept one loads
 * persistent entries from PlayerPrefs. OnDestroy writes them back. Each persistent entry is keyed
 * by its title and stores only the value its category names.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class Statistics : SerializedMonoBehaviour
    {
        private static Statistics statistics;
        public static Statistics instance
        {
            get
            {
                if (!statistics)
                {
                    statistics = FindObjectOfType(typeof(Statistics)) as Statistics;

                    if (!statistics)
                    {
                        Debug.LogError("There need to one active Statistics script on the scene.");
                        return null;
                    }
                }

                return statistics;
            }
        }

        public List<StatisticData> data = new List<StatisticData>();

        void Awake()
        {
            // The copy that instance resolves to is kept; any other is destroyed before it loads
            // anything.
            if ((instance != null) && (instance != this))
            {
                Destroy(this.gameObject);
                return;
            }
            LoadStatistics();
        }

        void OnDestroy()
        {
            // A copy destroyed in Awake also reaches OnDestroy; SaveStatistics works on
            // instance.data, so it writes the kept copy's values.
            SaveStatistics();
        }

        /// <summary>
        /// Get the current value of a statistic
        /// </summary>
        public static StatisticData GetData(string title)
        {
            if (instance == null) return null;

            // Linear search returning the first entry whose title matches exactly; an unknown
            // title or no instance gives null.
            for (int i = 0; i < instance.data.Count; i++)
            {
                if (instance.data[i].title == title)
                {
                    return instance.data[i];
                }
            }

            return null;
        }

        /// <summary>
        /// [PERSISTENT STATISTICS]
        /// Loads persistent data from PlayerPrefs.
        /// </summary>
        void LoadStatistics()
        {
            if (instance == null) return;
            for (int i = 0; i < instance.data.Count; i++)
            {
                StatisticData statistic = instance.data[i];
                if (statistic.persistent)
                {
                    // Loads time data
                    if (statistic.category == StatisticType.time)
                    {
                        // Missing keys fall back to 0, 0 or an empty string, so a first run starts
                        // persistent entries from zero.
                        float time = PlayerPrefs.GetFloat(statistic.title, 0);
                        statistic.SetTime(time);
                    }
                    else if (statistic.category == StatisticType.integer)
                    {
                        int number = PlayerPrefs.GetInt(statistic.title, 0);
                        statistic.SetInteger(number);
                    }
                    else if (statistic.category == StatisticType.text)
                    {
                        string text = PlayerPrefs.GetString(statistic.title, "");
                        statistic.SetText(text);
                    }
                }
            }
        }

        /// <summary>
        /// [PERSISTENT STATISTICS]
        /// Saves persistent data to PlayerPrefs.
        /// </summary>
        void SaveStatistics()
        {
            if (instance == null) return;
            for (int i = 0; i < instance.data.Count; i++)
            {
                StatisticData statistic = instance.data[i];
                // Non-persistent entries keep whatever they hold in memory and are never written
                // to PlayerPrefs.
                if (statistic.persistent)
                {
                    // Saves time data
                    if (statistic.category == StatisticType.time)
                    {
                        PlayerPrefs.SetFloat(statistic.title, statistic.GetTime());
                    }
                    else if (statistic.category == StatisticType.integer)
                    {
                        PlayerPrefs.SetInt(statistic.title, statistic.GetInteger());
                    }
                    else if (statistic.category == StatisticType.text)
                    {
                        PlayerPrefs.SetString(statistic.title, statistic.GetText());
                    }
                }
            }
        }
    }
}
