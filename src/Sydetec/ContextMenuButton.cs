/*
 * One entry in the context menu. Setup binds an action and a target object and writes the button
 * label. A click hides the menu, has the player's behavior run that action on the object, and
 * moves the player's marker to the object's position.
 */
using TMPro;
using UnityEngine;

namespace Sydetec
{
    public class ContextMenuButton : MonoBehaviour
    {
        public TextMeshProUGUI buttonText;
        public CharacterActions action;
        public SelectableObject selectedObject;

        /// <summary>
        /// Must run before OnClick, which uses selectedObject without checking it.
        /// </summary>
        public void Setup( CharacterActions newAction, SelectableObject newSelectableObj )
        {
            action = newAction;
            selectedObject = newSelectableObj;
            buttonText.text = GetActionTitle( action );
        }


        public void OnClick()
        {
            GameManager.instance.uiManager.HideContextMenu();
            PlayerController playerController = GameManager.instance.playerController;
            // The same object is passed both as the SelectableObject and as its GameObject.
            playerController.behavior.ExecuteAction( action, selectedObject, selectedObject.gameObject );
            playerController.SetMarkerPosition( selectedObject.transform.position );
        }

        /// <summary>
        /// Maps each action to its label. Actions without a case, such as EnterVehicle, get an
        /// empty label.
        /// </summary>
        public string GetActionTitle( CharacterActions actionType )
        {
            switch ( actionType )
            {
                case CharacterActions.Dialog:
                    return "Talk";
                case CharacterActions.PickupItem:
                    return "Pickup Item";
                case CharacterActions.LookAt:
                    return "Look At";
                case CharacterActions.RangedAttack:
                    return "Ranged Attack";
                case CharacterActions.MeleeAttack:
                    return "Melee Attack";
                case CharacterActions.OpenContainer:
                    return "Open";
                case CharacterActions.Heal:
                    return "Heal";
                case CharacterActions.OpenDoor:
                    return "Open Door";
                case CharacterActions.Unlock:
                    return "Unlock";
                case CharacterActions.Lockpick:
                    return "Lock Pick";
                case CharacterActions.Use:
                    return "Use";
                case CharacterActions.Hack:
                    return "Hack";
                case CharacterActions.Steal:
                    return "Steal";
                case CharacterActions.Drop:
                    return "Drop Item";
                default:
                    return "";
            }
        }
    }
}
