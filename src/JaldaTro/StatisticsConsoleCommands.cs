/*
 * Registers a Quantum Console command, statistics-print, that returns every statistic as one line
 * of text. Each line has the title, then, for time and integer entries, a dash and the value
 * coloured with the console theme's success colour. Text entries print only their title.
 */
using System.Text;
using QFSW.QC;
using QFSW.QC.Utilities;
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    public static class StatisticsConsoleCommands
    {
        private static readonly Pool<StringBuilder> _builderPool = new Pool<StringBuilder>();
        [Command("statistics-print")]
        private static string PrintStatistics()
        {
            QuantumConsole console = QuantumConsole.Instance;
            string msg = "";

            // The builder comes from a shared pool and is cleared before use, since a pooled
            // builder may still hold text; it is released after its contents are copied out.
            StringBuilder builder = _builderPool.GetObject();
            // Falls back to white when there is no console or theme; the theme's success colour is
            // used otherwise.
            Color successColor = Color.white;
            builder.Clear();

            if (console != null)
            {
                QuantumTheme theme = console.GetTheme();
                successColor = theme ? theme.SuccessColor : Color.white;
            }

            foreach (StatisticData statistic in Statistics.instance.data)
            {
                msg += statistic.title;
                if (statistic.category == StatisticType.time)
                {
                    // Times are formatted through Tools.TimeToString before colouring.
                    msg += " - " + Tools.TimeToString(statistic.GetTime()).ColorText(successColor);
                }
                else if (statistic.category == StatisticType.integer)
                {
                    msg += " - " + statistic.GetInteger().ToString().ColorText(successColor);
                }
                builder.AppendLine(msg);
                msg = "";
            }

            msg = builder.ToString();
            _builderPool.Release(builder);

            return msg;
        }
    }
}
