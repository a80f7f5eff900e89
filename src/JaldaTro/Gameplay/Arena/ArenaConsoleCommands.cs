/*
 * Adds a Quantum Console command that changes the round of the running arena controller and
 * returns a coloured status line. The colours come from the console theme when a console instance
 * exists. Without a console, fixed defaults are used.
 */
using QFSW.QC;
using QFSW.QC.Utilities;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public class ArenaConsoleCommands : MonoBehaviour
    {
        /// <summary>
        /// The string this command returns is the reply that appears in the console.
        /// </summary>
        [Command("arena-setround")]
    
        private static string ArenaSetRound(int newRound)
        {
            QuantumConsole quantumConsole = QuantumConsole.Instance;
            Color mainColor = Color.green;
            Color errorColor = Color.red;
            Color warningColor = Color.blue;

            if (quantumConsole != null)
            {
                QuantumTheme theme = quantumConsole.GetTheme();
                // If a console exists but has no theme, all three colours become white and the
                // green, red and blue defaults are not used.
                mainColor = theme ? theme.SuccessColor : Color.white;
                errorColor = theme ? theme.ErrorColor : Color.white;
                warningColor = theme ? theme.CommandLogColor : Color.white;
            }

            if(ArenaControllerV2.instance == null)
            {
                // With no controller instance there is no round to change, so the command only
                // reports the error.
                return  "Arena Controller is not running".ColorText(errorColor);
            }
            ArenaControllerV2.instance.SetRound(newRound);
            return $"Next round will be {newRound}".ColorText(mainColor);
        }
    }

}
