/*
 * Adds one choice to the shared menu dialog each time the command runs, then continues at once, so
 * several Menu commands in a row build up one list of options. Each run first makes the
 * DialogueController's menu dialog the active one. It works out whether the option is hidden, aims
 * the dialog's speech bubble at the hero character and substitutes flowchart variables into the
 * button text. It then hands the text, the interactable flag, the hidden flag and the target block
 * to the dialog. It also reports its target block for the editor graph and reports which variables
 * it references. Through ILocalizable it exposes its text for localization.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using JaldaTro;
using JaldaTro.MaxRaider;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Narrative", 
                 "Menu", 
                 "Displays a button in a multiple choice menu")]
    [AddComponentMenu("")]
    public class Menu : Command, ILocalizable
    {
        [TextArea] [Tooltip("Text to display on the menu button")]
        [SerializeField] protected string text = "Option Text";

        [Tooltip("Notes about the option text for other authors, localization, etc.")]
        [SerializeField] protected string description = "";

        /// <summary>
        /// FormerlySerializedAs lets values saved under the older field name still load into
        /// targetBlock.
        /// </summary>
        [FormerlySerializedAs("targetSequence")]
        [Tooltip("Block to execute when this option is selected")]
        [SerializeField] protected Block targetBlock;

        [Tooltip("If false, the menu option will be displayed but will not be selectable")]
        [SerializeField] protected BooleanData interactable = new BooleanData(true);

        [Tooltip("Hide this option if the target block has been executed previously")]
        [SerializeField] protected bool hideIfVisited = false;

        [Tooltip("If true, this option will be passed to the Menu Dialogue but marked as hidden, this can be used to hide options while maintaining a Menu Shuffle.")]
        [SerializeField] protected BooleanData hideThisOption = new BooleanData(false);

        [Tooltip("A custom Menu Dialog to use to display this menu. All subsequent Menu commands will use this dialog.")]
        [SerializeField] protected MenuDialog setMenuDialog;

        public MenuDialog SetMenuDialog { get => setMenuDialog; set => setMenuDialog = value; }

        public override void OnEnter()
        {
            // The active dialog is overwritten from DialogueController on every run, before
            // GetMenuDialog reads it back below.
            MenuDialog.ActiveMenuDialog = DialogueController.instance.menuDialog;

            // Hidden when hideIfVisited is set and the target block has run at least once, or
            // whenever hideThisOption is true. For example, hideIfVisited with an execution count
            // of 2 hides the option even if hideThisOption is false. A null target block never
            // triggers the visited rule.
            bool hidden = (hideIfVisited && targetBlock != null && targetBlock.GetExecutionCount() > 0) 
                || hideThisOption.Value;

            // Active menu dialog may just have been set, so need to get it explicitly
            MenuDialog menuDialog = MenuDialog.GetMenuDialog();

            if (menuDialog != null)
            {
                // The dialog is activated before the option is added. If there is no dialog, no
                // option is added, but the block still continues.
                menuDialog.SetActive(true);

                var speechBuble = menuDialog.GetComponentInChildren<SpeechBuble>();
                if (speechBuble != null)
                {
                    // The bubble follows the hero character's transform, not this command's
                    // object.
                    speechBuble.target = GameController.instance.heroCharacter.transform;
                }

                // Substitution happens at run time, so the button shows the variables' current
                // values, while the stored text that localization reads keeps the placeholders.
                string buttonText = GetFlowchart().SubstituteVariables(text);

                // Add a menu option which will be shown / hidden by the Menu Dialog as necessary.
                menuDialog.AddOption(buttonText,
                                interactable,
                                hidden,
                                targetBlock);
            }

            // Continue runs without waiting for a choice. The choice is made in the dialog, which
            // runs targetBlock; this command only registers the option.
            Continue();
        }

        /// <summary>
        /// Lets the flowchart editor draw a link to the target block; nothing is added when it is
        /// null.
        /// </summary>
        public override void GetConnectedBlocks(ref List<Block> connectedBlocks)
        {
            if (targetBlock != null)
            {
                connectedBlocks.Add(targetBlock);
            }
        }

        /// <summary>
        /// A missing block is reported before missing text, so a command lacking both shows only
        /// the block error.
        /// </summary>
        public override string GetSummary()
        {
            if (targetBlock == null)
            {
                return "Error: No target block selected";
            }

            if (text == "")
            {
                return "Error: No button text selected";
            }

            return text + " : " + targetBlock.BlockName;
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }

        /// <summary>
        /// True when either BooleanData field is bound to the variable, or when the base command
        /// references it.
        /// </summary>
        public override bool HasReference(Variable variable)
        {
            return interactable.booleanRef == variable || hideThisOption.booleanRef == variable ||
                base.HasReference(variable);
        }

        #region ILocalizable implementation

        public virtual string GetStandardText()
        {
            return text;
        }

        public virtual void SetStandardText(string standardText)
        {
            text = standardText;
        }

        public virtual string GetDescription()
        {
            return description;
        }

        /// <summary>
        /// The id has the form MENU.&lt;flowchart localization id&gt;.&lt;itemId&gt;.
        /// </summary>
        public virtual string GetStringId()
        {
			return "MENU." + GetFlowchartLocalizationId() + "." + this.itemId;
        }

        #endregion
    }
}
