using System.Text;
using QFSW.QC;
using QFSW.QC.Utilities;
using UnityEngine;
using JaldaTro.Utilities;

namespace JaldaTro
{
    /// <summary>
    /// Builds a listing of every statistic for the Quantum Console.
    /// </summary>
    public static class StatisticsConsoleCommands
    {
        private static readonly Pool<StringBuilder> _builderPool = new Pool<StringBuilder>();
        [Command("statistics-print")]
        private static string PrintStatistics()
        {
            QuantumConsole console = QuantumConsole.Instance;
            string msg = "";

            StringBuilder builder = _builderPool.GetObject();
            // Named green but falls back to white when there is no console or theme; the theme's
            // success colour is used otherwise.
            Color green = Color.white;
            builder.Clear();

            if (console != null)
            {
                QuantumTheme theme = console.GetTheme();
                green = theme ? theme.SuccessColor : Color.white;
            }

            // Text statistics show the title only, with no value.
            foreach (StatisticData i in Statistics.instance.data)
            {
                msg += i.title;
                if (i.category == StatisticType.time)
                {
                    msg += " - " + Tools.TimeToString(i.GetTime()).ColorText(green);
                }
                else if (i.category == StatisticType.integer)
                {
                    msg += " - " + i.GetInteger().ToString().ColorText(green);
                }
                builder.AppendLine(msg);
                msg = "";
            }

            msg = builder.ToString();
            // The builder goes back to the pool after its text has been copied out, so it can be
            // reused.
            _builderPool.Release(builder);

            return msg;
        }
    }
}
