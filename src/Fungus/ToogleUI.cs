/*
 * Fungus command that hides or shows the toolbelt through the game manager's UI manager and then
 * continues. Only the Hide action hides it; any other action value shows it, in both OnEnter and
 * the summary.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("UI", "Toogle UI", "Show or hide the UI toolbelt")]
    public class ToogleUI : Command
    {
        [SerializeField]
        protected ToogleUiAction action;

        public override void OnEnter()
        {
            if (action == ToogleUiAction.Hide)
            {
                GameManager.instance.uiManager.HideToolbelt();
            }
            else
            {
                GameManager.instance.uiManager.ShowToolbelt();
            }

            Continue();
        }

        public override string GetSummary()
        {
            if (action == ToogleUiAction.Hide)
            {
                return "Hide UI";
            }

            return "Show UI";
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
