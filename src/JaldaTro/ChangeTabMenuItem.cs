/*
 * A serializable menu item that opens its tab through the assigned TabController, passing the tab
 * object and its button image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace JaldaTro
{
    [Serializable]
    public class ChangeTabMenuItem : IMenuItem
    {
        public string name;
        public GameObject tab;
        public TabController tabController;
        public Image tabButtonImage;

        /// <summary>
        /// This is a separate label from GetName, which returns the bare name that MenuController
        /// matches against.
        /// </summary>
        public string itemName
        {
            get { return "Change to tab " + name; }
        }

        public void Execute() 
        {
            // Without a TabController, the call only logs a plain message and returns, so an
            // unassigned field does not throw.
            if (tabController == null)
            {
                Debug.Log("Missing tabController in ChangeTabMenuItem");
                return;
            }

            tabController.OpenTab(tab, tabButtonImage);
        }

        public string GetName() { return name; }
    }
}
