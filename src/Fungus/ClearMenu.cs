/*
 * Fungus command that clears the options on the game manager's menu dialog and then continues the
 * block straight away.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Narrative", "Clear Menu", "Clears the options from a menu dialogue")]
    public class ClearMenu : Command
    {
        public override void OnEnter()
        {
            GameManager.instance.uiManager.menuDialog.Clear();
            Continue();
        }

        public override string GetSummary()
        {
            return "Clear Menu";
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }
    }
}
