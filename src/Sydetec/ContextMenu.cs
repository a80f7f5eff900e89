/*
 * Builds the right-click menu for the player's selected object. Setup first clears the old
 * buttons, moves the menu to the mouse and creates one button per available action in the
 * container. It records each button so that Clear can destroy them later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// Right-click menu at the mouse: one button per action the selected object offers.
    /// </summary>
    public class ContextMenu : MonoBehaviour
    {
        public GameObject buttonPrefab;
        public Transform buttonsContainer;
        public List<ContextMenuButton> buttons = new List<ContextMenuButton>();

        public void Setup()
        {
            Clear();
            SelectableObject selected = GameManager.instance.playerController.selectedObject;
            transform.position = Input.mousePosition;
            // An object with no available actions gives an empty menu.
            for (int i = 0; i < selected.availableActions.Count; i++)
            {
                ContextMenuButton button = Instantiate(buttonPrefab, buttonsContainer).GetComponent<ContextMenuButton>();
                button.Setup(selected.availableActions[i], selected);
                buttons.Add(button);
            }
        }

        public void Clear()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                Destroy(buttons[i].gameObject);
            }
            // Emptied so the next Setup starts counting from zero buttons.
            buttons.Clear();
        }
    }
}
