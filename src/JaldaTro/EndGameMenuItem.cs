/*
 * A menu item that closes its panel, resets Time.timeScale to 1, and raises the generic
 * GameOverEvent.
 */
using System;
using QFSW.QC;
using UnityEngine;

namespace JaldaTro
{
    [Serializable]
    public class EndGameMenuItem : IMenuItem
    {
        public string name;
        public string menuControllerName;

        public void Execute()
        {
            MenuEvents.ClosePanel(menuControllerName);
            // Runs before the event so handlers start with normal scaled time, even after a pause
            // set it lower.
            Time.timeScale = 1;
            GenericEvents.Trigger("GameOverEvent");
        }

        public string GetName() 
        { 
            return name;
        }
    }
}
