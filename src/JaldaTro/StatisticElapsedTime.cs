/*
 * Each frame adds the frame time to a named time statistic and keeps a formatted copy in
 * elapsedTime. Unscaled time is used by default, so counting continues while Time.timeScale is
 * zero. resetOnStart zeroes the statistic first.
 */
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    public class StatisticElapsedTime : MonoBehaviour
    {
        public string statisticName = "";
        public string elapsedTime;
        public bool unscaledDeltaTime = true;
        public bool resetOnStart = true;

        void Start()
        {
            if (resetOnStart)
            {
                Statistics.GetData(statisticName).Reset();
            }
        }

        void Update()
        {
            if (unscaledDeltaTime)
            {
                Statistics.GetData(statisticName).AddTime(Time.unscaledDeltaTime);
            }
            else
            {
                Statistics.GetData(statisticName).AddTime(Time.deltaTime);
            }

            float timeValue = Statistics.GetData(statisticName).GetTime();

            elapsedTime = Tools.TimeToString(timeValue);
        }
    }
}
