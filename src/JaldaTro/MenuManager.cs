/*
 * Routes MenuEvents to MenuController instances by matching panelName, and tracks the current and
 * previous menu. Opening a panel can close the current one, then moves current into previous. The
 * name "Previous Panel" reopens the stored previous menu, swapping the two. Closing targets either
 * the current menu via "Current Panel" or every controller with the given name. Item execution
 * goes to every controller with that panel name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class MenuManager : MonoBehaviour
    {
        public List<MenuController> menuControllers = new List<MenuController>();
        public MenuController currentMenu, previousMenu;
        
        void OnEnable()
        {
            MenuEvents.OnOpenPanel += OnOpenPanel;
            MenuEvents.OnClosePanel += OnClosePanel;
            MenuEvents.OnExecuteMenuItem += OnExecuteMenuItem;
        }

        void OnDisable()
        {
            MenuEvents.OnOpenPanel -= OnOpenPanel;
            MenuEvents.OnClosePanel -= OnClosePanel;
            MenuEvents.OnExecuteMenuItem -= OnExecuteMenuItem;
        }

        /// <summary>
        /// Every controller with a matching name is opened in turn. With duplicate names, the last
        /// match becomes currentMenu and the one before it becomes previousMenu.
        /// </summary>
        void OnOpenPanel(string panelName, bool closePrevious)
        {
            //Open the previous panel again
            if(panelName == "Previous Panel")
            {
                // Saved before previousMenu is overwritten, so the menus swap. With current B and
                // previous A, the call ends with current A and previous B.
                MenuController menuToReopen = previousMenu;

                if (currentMenu != null & closePrevious)
                {
                    currentMenu.ClosePanel();
                }
                if (currentMenu != null)
                {
                    previousMenu = currentMenu;
                }
                // With no stored previous menu, the current one is copied into previousMenu and
                // stays current, and nothing reopens.
                if (menuToReopen != null)
                {
                    currentMenu = menuToReopen;
                    currentMenu.OpenPanel();
                }
            }

            // This loop also runs for "Previous Panel", so a controller actually named that would
            // be opened too.
            for (int i = 0; i < menuControllers.Count; i++)
            {
                if (menuControllers[i].panelName == panelName)
                {
                    if (currentMenu != null & closePrevious)
                    {
                        currentMenu.ClosePanel();
                    }
                    if (currentMenu != null)
                    {
                        previousMenu = currentMenu;
                    }
                    currentMenu = menuControllers[i];
                    currentMenu.OpenPanel();
                }
            }
        }

        void OnClosePanel(string panelName)
        {
            //Close the current panel
            if(panelName == "Current Panel")
            {
                if (currentMenu != null)
                {
                    currentMenu.ClosePanel();
                }
                if (currentMenu != null)
                {
                    previousMenu = currentMenu;
                }
                currentMenu = null; //Current panel becomes null because it's being closed
            }

            // Closes every controller with the name, even ones that are not current. currentMenu
            // is cleared only if it was one of them, and previousMenu is not updated on this path.
            for (int i = 0; i < menuControllers.Count; i++)
            {
                if (menuControllers[i].panelName == panelName)
                {
                    menuControllers[i].ClosePanel();

                    if(currentMenu == menuControllers[i])
                    {
                        currentMenu = null;
                    }
                }
            }
        }

        /// <summary>
        /// Every controller sharing panelName runs the item, so duplicate names run it more than
        /// once. An unknown panel name does nothing and logs nothing.
        /// </summary>
        void OnExecuteMenuItem(string panelName, string menuItemName)
        {
            for (int i = 0; i < menuControllers.Count; i++)
            {
                if (menuControllers[i].panelName == panelName)
                {
                    menuControllers[i].Execute(menuItemName);
                }
            }
        }
    }
}
