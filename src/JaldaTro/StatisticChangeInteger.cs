/*
 * Adds number to a named integer statistic at one chosen moment: start, disable or destroy. Each
 * frame it also mirrors the statistic's current value into value for viewing. An unknown name
 * makes both steps do nothing, and value then becomes null.
 */
using UnityEngine;

namespace JaldaTro
{
    public class StatisticChangeInteger : MonoBehaviour
    {
        public string statisticName = "";
        public string value;
        public StatisticChangeIntegerTrigger trigger;

        public int number;
        void Start()
        {
            if (Statistics.instance == null)
            {
                Debug.LogError("Statistics not loaded yet");
            }

            if (trigger == StatisticChangeIntegerTrigger.OnStart)
            {
                ChangeInteger();
            }
        }

        /// <summary>
        /// Destroying the object also runs OnDisable first, so an OnDisable trigger fires on
        /// destroy too.
        /// </summary>
        private void OnDisable()
        {
            if (trigger == StatisticChangeIntegerTrigger.OnDisable)
            {
                ChangeInteger();
            }
        }
        private void OnDestroy()
        {
            if (trigger == StatisticChangeIntegerTrigger.OnDestroy)
            {
                ChangeInteger();
            }
        }

        private void Update()
        {
            value = Statistics.GetData(statisticName)?.GetInteger().ToString();
        }

        public void ChangeInteger()
        {
            Statistics.GetData(statisticName)?.AddInteger(number);
        }
    }
}
