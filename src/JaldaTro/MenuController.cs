/*
 * One named menu panel plus the menu items it can run by name. MenuManager finds controllers by
 * panelName and calls OpenPanel, ClosePanel and Execute. Opening activates the panel and every
 * inactive UiAnimator object inside it. Closing happens only when closePanel is true, and asks
 * each UiAnimator to Disable rather than deactivating the panel itself.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace JaldaTro
{
    public class MenuController : SerializedMonoBehaviour
    {
        public string panelName;
        public GameObject panel;
        [Tooltip("Close this panel when changing to another panel?")]
        public bool closePanel = true;

        /// <summary>
        /// The list is typed by interface, and deriving from SerializedMonoBehaviour lets the
        /// inspector store these different item classes.
        /// </summary>
        public List<IMenuItem> menuItems = new List<IMenuItem>();

        public void Execute(string commandName)
        {
            // Only the first item whose GetName equals commandName runs, then the method returns.
            // Null entries are logged and skipped. The final error appears only when nothing
            // matched.
            for (int i = 0; i < menuItems.Count; i++)
            {
                if (menuItems[i] == null)
                {
                    Debug.LogError("Missing menuItem in MenuController.", gameObject);
                }
                else if (menuItems[i].GetName() == commandName)
                {
                    menuItems[i].Execute();
                    return;
                }
            }
            Debug.LogError("MenuItem Command '" + commandName + "' could not be found in " + gameObject.name, gameObject);
        }

        public void OpenPanel()
        {
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }

            //Activate any animations in the panel, the inactive ones too
            UiAnimator[] animators = panel.GetComponentsInChildren<UiAnimator>(true);
            for (int i = 0; i < animators.Length; i++)
            {
                if (!animators[i].gameObject.activeSelf)
                {
                    animators[i].gameObject.SetActive(true);
                }
            }
        }

        public void ClosePanel()
        {
            // When closePanel is false, this method does nothing and the panel stays open.
            if (closePanel)
            {
                //Deactivate this panel's own animation
                UiAnimator animation = panel.GetComponent<UiAnimator>();
                if(animation != null)
                {
                    animation.Disable();
                }
                
                //Deactivate all other animations in moved panel
                UiAnimator[] animators = panel.GetComponentsInChildren<UiAnimator>();
                // This search leaves out inactive objects, so only currently active animators are
                // disabled. The panel's own animator is skipped because it was handled above.
                for (int i = 0; i < animators.Length; i++)
                {
                    if(animators[i] != animation)
                    {
                        animators[i].Disable();
                    }
                }
            }
        }
    }
}
