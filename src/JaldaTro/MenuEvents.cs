/*
 * Static relay for menu requests by panel name. Each method passes its arguments unchanged to its
 * event and does nothing when no handler is subscribed.
 */
using System;

namespace JaldaTro
{
    /// <summary>
    /// Menu panels opened, closed and their items run by name (MenuManager listens).
    /// </summary>
    public class MenuEvents
    {
        public static event Action<string, bool> OnOpenPanel;
        public static event Action<string> OnClosePanel;
        public static event Action<string, string> OnExecuteMenuItem;

        /// <summary>
        /// closePrevious is passed on as it is; what it does is up to the handler.
        /// </summary>
        public static void OpenPanel(string panelName, bool closePrevious)
        {
            if (OnOpenPanel != null)
                OnOpenPanel(panelName, closePrevious);
        }

        public static void ClosePanel(string panelName)
        {
            if (OnClosePanel != null)
                OnClosePanel(panelName);
        }

        public static void ExecuteMenuItem(string panelName, string menuItemName)
        {
            if (OnExecuteMenuItem != null)
                OnExecuteMenuItem(panelName, menuItemName);
        }
    }
}
