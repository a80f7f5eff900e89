/*
 * A menu item that raises the unpause event, sets Time.timeScale to 1 and, when closePanel is
 * true, closes the panel named closePanelName.
 */
using System;
using JaldaTro.MaxRaider;

namespace JaldaTro
{
    [Serializable]
    public class ResumeGameMenuItem : IMenuItem
    {
        public string name;
        public bool closePanel = true;
        public string closePanelName;

        public void Execute()
        {
            UnityEngine.Debug.Log("Resuming Game");
            GamePlayEvents.GameUnpaused();
            // The scale goes to 1 rather than to any earlier value, undoing whatever
            // pausedTimeScale the pause set.
            UnityEngine.Time.timeScale = 1;
            if (closePanel)
            {
                MenuEvents.ClosePanel(closePanelName);
            }
        }

        public string GetName() 
        {
            return name;
        }
    }
}
