/*
 * Starts a Fungus flowchart block when the player enters this trigger and stops the flowchart when
 * the player leaves. The flowchart comes from the inspector or, if that is empty, from a parent in
 * Start. Entering only counts when the onTriggerEnter flag is set, the collider is tagged
 * Character and has a PlayerController, any linked character is alive, and no block is already
 * running. Leaving clears the dialogs and barter panels whatever the flags are.
 */
using UnityEngine;
using Fungus;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class TriggerFlowchart : MonoBehaviour
    {
        public Flowchart flowchart;
        public bool onTriggerEnter;
        public string startingBlock = "Start";
        public bool triggerOnce;
        /// <summary>
        /// Set once a block has started. With triggerOnce on, it blocks any further start, and
        /// nothing in this class clears it.
        /// </summary>
        public bool hasTriggered;
        public CharacterController character;

        void Start()
        {
            if (flowchart == null)
            {
                flowchart = gameObject.GetComponentInParent<Flowchart>();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (!onTriggerEnter)
            {
                return;
            }

            if (other.gameObject.tag == "Character")
            {
                if (flowchart == null)
                {
                    Debug.LogError("No Flowchart available in TriggerFlowchart from " + transform.parent.name);
                    return;
                }
                // This checks the character linked in the inspector, not the collider that
                // entered.
                if (character != null && character.isDead)
                {
                    return;
                }

                if (other.gameObject.GetComponent<PlayerController>() != null)
                {
                    if ((triggerOnce && !hasTriggered) || !triggerOnce)
                    {
                        // Returning here does not set hasTriggered, so a once-only trigger can
                        // still fire on a later entry.
                        if (flowchart.HasExecutingBlocks())
                        {
                            return;
                        }
                        GameManager.instance.uiManager.menuDialog.Clear();
                        flowchart.ExecuteBlock(startingBlock);
                        hasTriggered = true;
                    }
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Character")
            {
                if (flowchart == null)
                {
                    Debug.LogError("No Flowchart available in TriggerFlowchart from " + transform.parent.name);
                    return;
                }

                if (other.gameObject.GetComponent<PlayerController>() != null)
                {
                    GameManager.instance.uiManager.menuDialog.Clear();
                    GameManager.instance.uiManager.sayDialog.FadeWhenDone = true;
                    GameManager.instance.uiManager.thinkDialog.FadeWhenDone = true;
                    // Stopping all blocks ends the conversation, and HideSellItems also calls
                    // barterUi.PutItemsBackInInventory, so walking away returns any items offered
                    // for sale.
                    flowchart.StopAllBlocks();
                    GameManager.instance.uiManager.HideBuyItems();
                    GameManager.instance.uiManager.HideSellItems();
                }
            }
        }
    }
}
