/*
 * Writes story text into a speech-bubble say dialog and resumes the block only when the dialog
 * reports that writing has finished. Each run first checks the show limit, then picks the dialog
 * from DialogueController by setSayDialog. It aims the dialog's speech bubble at the speaking
 * character, or at this command's object when there is none. It then either resets writing to the
 * main bubble, creates an extra bubble, or keeps the previous text target when extending. The text
 * goes through the active custom tag replacements and flowchart variable substitution before it is
 * handed to the dialog. OnReset clears the show count, and OnStopExecuting stops whichever say
 * dialog is active. The ILocalizable members expose the text and build its string id.
 */
using System.Collections.Generic;
using UnityEngine;
using JaldaTro;
using Sydetec;
using ParadoxNotion.Serialization;

namespace Fungus
{
    /// <summary>
    /// Writes text in a dialog box.
    /// </summary>
    [CommandInfo("Narrative", 
                 "Say", 
                 "Writes text in a dialog box.")]
    [AddComponentMenu("")]
    public class Say : Command, ILocalizable
    {
        [TextArea(5,10)]
        [SerializeField] protected string storyText = "";

        [Tooltip("Notes about this story text for other authors, localization, etc.")]
        [SerializeField] protected string description = "";

        [Tooltip("Always show this Say text when the command is executed multiple times")]
        [SerializeField] protected bool showAlways = true;

        /// <summary>
        /// Only checked when showAlways is false, as a cap on how many times the text is shown.
        /// </summary>
        [Tooltip("Number of times to show this Say text when the command is executed multiple times")]
        [SerializeField] protected int showCount = 1;

        [Tooltip("Fade out the dialog box when writing has finished and not waiting for input.")]
        [SerializeField] protected bool fadeWhenDone = true;

        [Tooltip("Wait for player to click before continuing.")] 
        [SerializeField] protected bool waitForClick = true;

        [Tooltip("Stop playing voiceover when text finishes writing.")]
        [SerializeField] protected bool stopVoiceover = true;

        [Tooltip("Character that is speaking")]
        [SerializeField] protected Character character;

        [Tooltip("Portrait that represents speaking character")]
        [SerializeField] protected Sprite portrait;

        [Tooltip("Voiceover audio to play when writing the text")]
        [SerializeField] protected AudioClip voiceOverClip;

        [Tooltip("Type this text in a new speechBuble under the previous one.")]
        [SerializeField] protected bool extraSpeechBuble = false;

        [Tooltip("Type this text in the previous dialog box.")]
        [SerializeField] protected bool extendPrevious = false;

        [Tooltip("Wait for the Voice Over to complete before continuing")]
        [SerializeField] protected bool waitForVO = false;

        [Tooltip("Sets the active Say dialog with a reference to a Say Dialog object in the scene. All story text will now display using this Say Dialog.")]
        [SerializeField] protected DialogUiType setSayDialog = default;

        /// <summary>
        /// Counts shows, not calls: a run skipped by the show limit does not increase it. OnReset
        /// sets it back to 0.
        /// </summary>
        protected int executionCount;

        public virtual Character _Character { get { return character; } }

        public virtual Sprite Portrait { get => portrait; set => portrait = value; }

        public virtual bool ExtendPrevious { get { return extendPrevious; } }

        public override void OnEnter()
        {
            // For example, with showAlways false and showCount 1, the first run shows the text and
            // the count becomes 1. The second run sees 1 >= 1 and continues without writing. A
            // showCount of 0 never shows the text.
            if (!showAlways && executionCount >= showCount)
            {
                Continue();
                return;
            }

            executionCount++;

            // Active say dialog may just have been set, so need to get it explicitly
            SayDialog.ActiveSayDialog = DialogueController.instance.GetDialog(setSayDialog);
            SayDialog sayDialog = SayDialog.GetSayDialog();
            // With no dialog, the block continues and no text is written.
            if (sayDialog == null)
            {
                // No active Say dialog set
                Continue();
                return;
            }

            var flowchart = GetFlowchart();

            // Make sure the Say dialog is set properly
            SpeechBuble speechBuble = sayDialog.GetComponentInChildren<SpeechBuble>(true);
            // The lookup passes true, so it also finds the bubble on an inactive child while the
            // dialog is still hidden.
            if (speechBuble != null)
            {
                // Point at character or block obejct
                if (character == null)
                {
                    // Without a character, the bubble points at the Flowchart object that holds
                    // this command.
                    speechBuble.target = gameObject.transform;
                }
                else
                {
                    speechBuble.target = character.transform;
                }

                // There are three cases. With neither flag set, all extra bubbles are destroyed
                // and writing goes back to the main bubble. With extraSpeechBuble only, a new
                // bubble is made. With extendPrevious, whatever extraSpeechBuble says, nothing is
                // retargeted and the writer keeps its last text object.
                if (!extraSpeechBuble && !extendPrevious)
                {
                    // Destroying the extra bubbles and clearing the list means a later extra
                    // bubble starts a fresh stack.
                    for (int i = 0; i < speechBuble.extraBubles.Count; i++)
                    {
                        Destroy(speechBuble.extraBubles[i]);
                    }
                    speechBuble.extraBubles.Clear();

                    // storyTextGO is assigned first, because the dialog setup and the writer's new
                    // target both use it.
                    sayDialog.storyTextGO = speechBuble.textUi.gameObject;
                    sayDialog.SetupTextObj();
                    sayDialog.writer.targetTextObject = sayDialog.storyTextGO;
                    sayDialog.writer.SetupSource();
                }
                else if (extraSpeechBuble && !extendPrevious)
                {
                    // The new bubble is spawned from the prefab inside the extra-bubble container
                    // and tracked in extraBubles, so the next reset destroys it.
                    var newSpeechBuble = Instantiate(speechBuble.extraBublePrefab, speechBuble.extraBublesContainer);

                    // The new bubble starts as the last child. The index childCount - 2 moves it
                    // just before the last other child; for example, with 3 children it moves from
                    // index 2 to index 1.
                    newSpeechBuble.transform.SetSiblingIndex(speechBuble.extraBublesContainer.childCount - 2);
                    speechBuble.extraBubles.Add(newSpeechBuble);
                    newSpeechBuble.SetActive(true);

                    // The new bubble's first child is taken as its text object.
                    sayDialog.storyTextGO = newSpeechBuble.transform.GetChild(0).gameObject;
                    sayDialog.SetupTextObj();
                    sayDialog.writer.targetTextObject = sayDialog.storyTextGO;
                    sayDialog.writer.SetupSource();
                }
                
            } else
            {
                // A missing bubble is only logged; the text is still written through the dialog's
                // current text target.
                Debug.LogError("No speech buble found in " + sayDialog.name);
            }

            
            sayDialog.SetActive(true);

            string displayText = storyText;
            // Get the active custom tags in the scene
            List<CustomTag> activeCustomTags = CustomTag.activeCustomTags;

            // Each tag's start symbol is always replaced. Its end symbol is replaced only when
            // both the end symbol and its replacement are non-empty, so a start-only tag leaves
            // any end symbols in the text.
            for (int i = 0; i < activeCustomTags.Count; i++)
            {
                CustomTag ct = activeCustomTags[i];
                displayText = displayText.Replace(ct.TagStartSymbol, ct.ReplaceTagStartWith);
                if (ct.TagEndSymbol != "" && ct.ReplaceTagEndWith != "")
                {
                    displayText = displayText.Replace(ct.TagEndSymbol, ct.ReplaceTagEndWith);
                }
            }

            // Variables are substituted after the tags, so tag symbols that come from variable
            // values are left unreplaced.
            string subbedText = flowchart.SubstituteVariables(displayText);

            // Passing !extendPrevious means an extending Say does not ask for the earlier text to
            // be cleared. Continue sits inside the completion callback, so the block waits until
            // the dialog calls it.
            sayDialog.Say(subbedText, !extendPrevious, waitForClick, fadeWhenDone, stopVoiceover, waitForVO, voiceOverClip, delegate {
                Continue();
            });
        }

        /// <summary>
        /// With extendPrevious, "EXTEND: " replaces the character's name in the summary.
        /// </summary>
        public override string GetSummary()
        {
            string namePrefix = "";
            if (character != null)
            {
                namePrefix = character.NameText + ": ";
            }

            if(extendPrevious)
            {
                namePrefix = "EXTEND: ";
            }

            return namePrefix + "\"" + storyText + "\"";
        }

        public override Color GetButtonColor()
        {
            return new Color32(184, 210, 235, 255);
        }

        public override void OnReset()
        {
            executionCount = 0;
        }

        public override void OnStopExecuting()
        {
            // Stops whichever say dialog is active now, which may not be the one this command
            // wrote to.
            SayDialog sayDialog = SayDialog.GetSayDialog();
            if (sayDialog == null)
            {
                // No active Say dialog set
                return;
            }

            sayDialog.Stop();
        }

        #region ILocalizable implementation

        public virtual string GetStandardText()
        {
            return storyText;
        }

        public virtual void SetStandardText(string standardText)
        {
            storyText = standardText;
        }

        public virtual string GetDescription()
        {
            return description;
        }

        /// <summary>
        /// The trailing dot is kept even without a character, so the id then ends in "."
        /// </summary>
        public virtual string GetStringId()
        {
            // String id for Say commands is SAY.<Localization Id>.<Command id>.[<Character name>]
            string stringId = "SAY." + GetFlowchartLocalizationId() + "." + this.itemId + ".";

            if (character != null)
            {
                stringId += character.NameText;
            }

            return stringId;
        }

        #endregion
    }
}
