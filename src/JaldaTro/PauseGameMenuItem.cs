/*
 * A menu item that raises the pause event through GamePlayEvents, can open a panel without closing
 * the current one, and then sets Time.timeScale to pausedTimeScale.
 */
using System;
using JaldaTro.MaxRaider;

namespace JaldaTro
{
    [Serializable]
    public class PauseGameMenuItem : IMenuItem
    {
        public string name;
        public bool openPanel = true;
        /// <summary>
        /// Zero unless set, which freezes scaled time. ResumeGameMenuItem and EndGameMenuItem set
        /// the scale back to 1.
        /// </summary>
        public float pausedTimeScale;
        public string openPanelName;

        public void Execute()
        {
            UnityEngine.Debug.Log("Pausing Game");
            GamePlayEvents.GamePaused();
            if (openPanel)
            {
                MenuEvents.OpenPanel(openPanelName, false);
            }
            UnityEngine.Time.timeScale = pausedTimeScale;
        }

        public string GetName() 
        {
            return name;
        }
    }
}
