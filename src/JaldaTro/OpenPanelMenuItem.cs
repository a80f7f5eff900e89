/*
 * A menu item that raises MenuEvents.OpenPanel with panelName and closePreviousPanel.
 * MenuManager's handler uses the flag to decide whether to close the current panel.
 */
using System;

namespace JaldaTro
{
    [Serializable]
    public class OpenPanelMenuItem : IMenuItem
    {
        public string name;
        public string panelName;
        public bool closePreviousPanel = true;

        public string itemName
        {
            get { return "Open Panel " + name; }
        }

        public void Execute()
        {
            MenuEvents.OpenPanel(panelName, closePreviousPanel);
        }

        public string GetName() { return name; }
    }
}
