/*
 * Hands out pooled bar charts, one per target transform. ShowBarChart reuses the chart already
 * mapped to a target, or takes one from the pool, making a new instance under this object when the
 * pool is empty. It then sets the chart up and activates it. A chart is given back by being
 * deactivated, either through HideBarChart or its own auto-hide. Each Update then moves at most
 * one inactive chart back to the pool and drops its mapping.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class UiBarChartManager : SerializedMonoBehaviour
    {
        public GameObject barChartPrefab;
        public Dictionary<Transform, UiBarChart> barCharts = new Dictionary<Transform, UiBarChart>();
        public List<UiBarChart> pool = new List<UiBarChart>();
        Transform chartToRemove;

        void Awake()
        {
            if (barChartPrefab == null)
            {
                Debug.LogError("barChartPrefab is missing in UiBarChartManager");
            }
        }

        void Start()
        {
            if (pool.Count <= 0)
            {
                GameObject go = Instantiate(barChartPrefab, transform);
                pool.Add(go.GetComponent<UiBarChart>());
                go.SetActive(false);
            }
        }

        void Update()
        {
            RemoveUnsued();
        }

        void RemoveUnsued()
        {
            // The loop stops at the first inactive chart, so several charts hidden in the same
            // frame go back to the pool over several frames, one per Update.
            foreach (KeyValuePair<Transform, UiBarChart> barChart in barCharts)
            {
                if (!barChart.Value.gameObject.activeSelf)
                {
                    pool.Add(barChart.Value);
                    chartToRemove = barChart.Key;
                    break;
                }
            }

            // A destroyed target compares equal to null, yet its key must still go.
            if ((object)chartToRemove != null)
            {
                barCharts.Remove(chartToRemove);
                chartToRemove = null;
            }
        }

        public void ShowBarChart(Transform target, float valueForeground, float valueBackground, bool useAutoHide = true)
        {
            UiBarChart usedBarChart = GetUsedBarChart(target);
            if (usedBarChart == null)
            {
                usedBarChart = GetAvailableBarChart();
                // Dictionary.Add throws if the key is already there; GetUsedBarChart has just
                // ruled that out for this target.
                barCharts.Add(target, usedBarChart);
            }
            usedBarChart.Setup(target, valueForeground, valueBackground, useAutoHide);
            usedBarChart.gameObject.SetActive(true);
        }

        public void HideBarChart(Transform target)
        {
            UiBarChart usedBarChart = GetUsedBarChart(target);
            if (usedBarChart != null)
            {
                usedBarChart.gameObject.SetActive(false);
            }
        }

        UiBarChart GetUsedBarChart(Transform target)
        {
            // This scans the whole map comparing keys with == instead of doing a keyed lookup. It
            // returns null when the target has no chart.
            foreach (KeyValuePair<Transform, UiBarChart> barChart in barCharts)
            {
                if (barChart.Key == target)
                {
                    return barChart.Value;
                }                
            }
            return null;
        }

        UiBarChart GetAvailableBarChart()
        {
            if (pool.Count > 0)
            {
                UiBarChart availableBarChart = pool[0];
                pool.Remove(availableBarChart);
                return availableBarChart;
            }
            else
            {
                // A chart made here is not put in the pool. It only joins the pool after it has
                // been hidden and RemoveUnsued has collected it.
                GameObject go = Instantiate(barChartPrefab, transform);
                return go.GetComponent<UiBarChart>();
            }
        }
    }
}
