/*
 * Provides scene-wide access to the Fungus dialogs used for say, think and slideshow text and for
 * menus. The instance property finds and caches a DialogueController on demand; when none exists
 * it logs an error and returns null. Awake destroys the GameObject of any duplicate. GetDialog
 * maps a DialogUiType to one of the SayDialogs, and InDialog reports whether the say or think
 * dialog is currently shown.
 */
using Fungus;
using UnityEngine;

namespace JaldaTro
{
    public class DialogueController : MonoBehaviour
    {
        private static DialogueController dialogueController;
        public SayDialog sayDialog;
        public SayDialog thinkDialog, slideshowDialog;
        public MenuDialog menuDialog;

        public static DialogueController instance
        {
            get
            {
                if (!dialogueController)
                {
                    // FindObjectOfType only returns active objects, so an inactive controller is
                    // not found.
                    dialogueController = FindObjectOfType(typeof(DialogueController)) as DialogueController;

                    if (!dialogueController)
                    {
                        Debug.LogError("There need to one active DialogueController script on the scene.");

                        return null;
                    }
                }

                return dialogueController;
            }
        }

        void Awake()
        {
            // The first Awake to run may find and cache itself through instance, so only later
            // copies are destroyed.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
            }
        }

        public SayDialog GetDialog(DialogUiType dialogType)
        {
            switch (dialogType)
            {
                case DialogUiType.Say:
                    return sayDialog;
                case DialogUiType.Think:
                    return thinkDialog;
                case DialogUiType.Slideshow:
                    return slideshowDialog;
                default:
                    // Any other value, including a menu type, returns null because menuDialog is
                    // not a SayDialog.
                    return null;
            }
        }

        public bool InDialog()
        {
            // Only the say and think dialogs count; the slideshow and menu dialogs are not
            // checked.
            if (sayDialog.gameObject.activeSelf)
            {
                return true;
            }

            if (thinkDialog.gameObject.activeSelf)
            {
                return true;
            }

            return false;
        }
    }
}
