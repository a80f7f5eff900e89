/*
 * One named statistic holding a time, an integer and a text value. For persistent entries,
 * category says which of the three Statistics saves and loads. title is the key used for lookup
 * and for PlayerPrefs.
 */
using UnityEngine;

namespace JaldaTro
{
    [System.Serializable]
    public class StatisticData
    {
        public string title;

        private float time;
        private int integer;
        private string text;
        public StatisticType category;

        [Tooltip("Persistent Data?")]
        public bool persistent = false;

        public void AddTime(float t)
        {
            time += t;
        }

        public void AddInteger(int n)
        {
            integer += n;
        }

        public float GetTime()
        {
            return time;

        }

        public int GetInteger()
        {
            return integer;

        }

        public string GetText()
        {
            return text;

        }

        public void SetTime(float t)
        {
            time = t;
        }

        public void SetInteger(int n)
        {
            integer = n;
        }

        public void SetText(string value)
        {
            text = value;
        }

        /// <summary>
        /// Zeroes all three values, with text set to an empty string rather than null.
        /// </summary>
        public void Reset()
        {
            time = 0;
            integer = 0;
            text = "";
        }
    }
}
