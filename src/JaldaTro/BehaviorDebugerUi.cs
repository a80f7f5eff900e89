/*
 * Shows a floating debug panel for one AI character. Initialize binds the character, finds its
 * Blackboard, titles the panel and creates four label/value rows; after that, Update refreshes
 * them every frame. UpdateData reads the blackboard variables currentState, target, attackDistance
 * and targetPosition, plus the character's equipped item, and turns them into text and colors for
 * rows 0 to 3 in the order State, Target, Distance, Weapon. UpdatePanelPosition keeps the panel on
 * screen above the character. The panel destroys its own GameObject when it has no character,
 * either at setup or later.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using NodeCanvas.Framework;

namespace JaldaTro
{
    public class BehaviorDebugerUi : MonoBehaviour
    {
        /// <summary>
        /// Panel that UpdatePanelPosition moves; it must carry a RectTransform, which is looked up
        /// on every call.
        /// </summary>
        public Transform windowTransform;
        /// <summary>
        /// World-space height added to the character's position before projecting to the screen, so
        /// the panel sits above the character.
        /// </summary>
        public float windowDistance = 3.5f;
        public Transform dataContainer;

        public TextMeshProUGUI titleUi;

        public GameObject behaviorDataUiPrefab;

        /// <summary>
        /// Row colors set by UpdateData: green for normal state and targets, blue for in range, red
        /// for dead, unknown state or out of range, gray for missing values, and magenta for the
        /// weapon name.
        /// </summary>
        public Color whiteColor;
        public Color redColor;
        public Color blueColor;
        public Color greenColor;
        public Color grayColor;
        public Color magentaColor;
        // Behavior Data Ui:
        // - State
        // - Target
        // - Distance
        // - Weapon

        // Data Retrieval
        // - Character
        // - Blackboard


        public CharacterController character;
        /// <summary>
        /// Set by Initialize and fetched again by UpdateData while still null, so a Blackboard
        /// added later is picked up.
        /// </summary>
        public Blackboard blackboard;
        /// <summary>
        /// CharacterController found under the current target's root, kept between frames so the
        /// child search runs only when the target's root changes; cleared when there is no target
        /// transform.
        /// </summary>
        public CharacterController targetCharacter;

        /// <summary>
        /// Rows in display order; UpdateData writes indices 0 to 3, so all four must have been
        /// added by Initialize.
        /// </summary>
        public List<BehaviorDebugerDataUi> dataSlots;
        
        private bool initialized;

        /// <summary>
        /// Call once after instantiation; a missing Blackboard is only logged, and setup continues
        /// so UpdateData can retry the lookup.
        /// </summary>
        public void Initialize(CharacterController debugCharacter)
        {
            // First lets check if we even have a debug character:
            if(debugCharacter == null)
            {
                Destroy(this.gameObject);
                return;
            }

            initialized = true;

            // Now lets get our blackboard:
            character = debugCharacter;

            blackboard = debugCharacter.GetComponent<Blackboard>();
            if(blackboard == null)
            {
                Debug.LogError("Could not find Blackboard component in " + character.unique_name);
            }

            // Setting title:
            titleUi.text = character.unique_name;

            // Four rows, matching the State, Target, Distance and Weapon slots that UpdateData
            // fills; a prefab instance without the row component is logged and not added.
            for(int i = 0; i < 4; i++)
            {
                GameObject obj = Instantiate(behaviorDataUiPrefab, dataContainer);
                BehaviorDebugerDataUi dataUi = obj.GetComponent<BehaviorDebugerDataUi>();
                if(dataUi != null)
                {
                    dataSlots.Add(dataUi);
                }
                else
                {
                    Debug.LogError("Could not find component BehaviorDebugerDataUi in " + obj.name);
                }
            }

            // Fills the rows and places the panel at once, so the first frame already shows data
            // in position.
            UpdateData();

            UpdatePanelPosition(character.transform, windowTransform);
        }

        void Update()
        {
            if(!initialized)
            {
                return;
            }
            UpdateData();
            // UpdateData may have destroyed this object because the character is gone; Destroy
            // takes effect at end of frame, so this check keeps the position step from reading a
            // null character.
            if(character != null)
            {
                UpdatePanelPosition(character.transform, windowTransform);
            }
        }

        /// <summary>
        /// Example: a character at (2, 0, 5) with windowDistance 3.5 gives the world point (2, 3.5,
        /// 5), which Camera.main projects to screen pixels that become the panel's position.
        /// </summary>
        void UpdatePanelPosition(Transform target, Transform targetPanel)
        {
            // Getting the new window position:
            Vector3 newWindowPosition = new Vector3(target.position.x, target.position.y + windowDistance, target.position.z); // Pos of object we are tryign to follow

            // Converting to 2d:
            Vector3 screenPos = Camera.main.WorldToScreenPoint(newWindowPosition);

            // Applying new position:
            targetPanel.GetComponent<RectTransform>().position = screenPos;
        }

        void UpdateData()
        {
            if(character == null)
            {
                Destroy(this.gameObject);
                return;
            }
            if(blackboard == null)
            {
                blackboard = character.GetComponent<Blackboard>();
                if(blackboard == null)
                {
                    // We don't have a blackboard, so we can't update.
                    return;
                }
            }

            // Lets get all our data:

            // State Data:
            string stateString = "";
            Color stateColor = greenColor;
            // The raw state name is mapped to a short label; Dead and any unrecognized name are
            // shown in red, the rest in green.
            string b_state = blackboard.GetVariable<string>("currentState").value;

            switch(b_state)
            {
                case "Idle":
                    stateString = "Idle";
                    break;
                case "Shooting":
                    stateString = "Shoot";
                    break;
                case "Moving":
                    stateString = "Move";
                    break;
                case "Aiming":
                    stateString = "Aim";
                    break;
                case "Melee Attack":
                    stateString = "Melee Attack";
                    break;
                case "Unarmed Attack":
                    stateString = "Unarmed Attack";
                    break;
                case "Reloading":
                    stateString = "Reload";
                    break;
                case "Equiping Weapon":
                    stateString = "Equip Weapon";
                    break;
                case "Dead":
                    stateString = "Dead";
                    stateColor = redColor;
                    break;
                default:
                    stateString = "Undefined State";
                    stateColor = redColor;
                    break;
            }

            if(stateString == "")
            {
                stateString = "NULL";
                stateColor = grayColor;
            }

            // Target & Distance Data:
            string targetString = "";
            string distanceString = "";
            Color targetColor = greenColor;
            Color distanceColor = whiteColor;

            Transform b_target = blackboard.GetVariable<Transform>("target").value;
            float b_attackDistance = blackboard.GetVariable<float>("attackDistance").value;
            Vector3 b_targetPosition = blackboard.GetVariable<Vector3>("targetPosition").value;

            // Three cases: a target transform, else a nonzero targetPosition, else nothing; a zero
            // vector counts as no position, so a point exactly at the world origin shows as no
            // target.
            if(b_target != null)
            {
                // By default we wont know which character this is, so ill use its name as is:
                if(targetCharacter == null || targetCharacter.transform.root != b_target.root)
                {
                    // The resolved character is cached and resolved again when the target's root
                    // changes.
                    targetCharacter = b_target.root.GetComponentInChildren<CharacterController>();
                }
                if(targetCharacter != null)
                {
                    targetString = targetCharacter.unique_name;
                }
                else
                {
                    targetString = b_target.name;
                }

                // Measured from the target transform to this character; at or under attackDistance
                // is blue and above is red, so 3 against 1.2 gives red.
                float distance = Vector3.Distance(b_target.position, character.transform.position);
                distance = Utilities.Tools.Round(distance, 1);

                if(distance <= b_attackDistance)
                {
                    distanceColor = blueColor;
                }
                else
                {
                    distanceColor = redColor;
                }

                distanceString = distance.ToString() + "m/" + Utilities.Tools.Round(b_attackDistance,1) + "m";
            }
            else if(b_targetPosition != new Vector3())
            {
                targetCharacter = null;
                targetString = b_targetPosition.ToString();
                targetColor = grayColor; // No target colors when we dont have a target.
                float distance = Vector3.Distance(b_targetPosition, character.transform.position);
                distance = Utilities.Tools.Round(distance, 1);

                if(distance <= b_attackDistance)
                {
                    distanceColor = blueColor;
                }
                else
                {
                    distanceColor = redColor;
                }
                distanceString = distance.ToString() + "m/" + Utilities.Tools.Round(b_attackDistance,1) + "m";
            }
            else
            {
                targetCharacter = null;
                targetString = "NULL";
                // With no target at all, the Target row turns red if the character holds an item
                // and gray otherwise.
                targetColor = character.HasEquipedItem() ? redColor : grayColor;
                distanceString = "NULL" + "/" + Utilities.Tools.Round(b_attackDistance,1) + "m";
                distanceColor = grayColor;
            }

            string weaponString = "";
            Color weaponColor = magentaColor;

            // The Weapon row shows the equipped item's title in magenta, or NULL in gray when
            // nothing is equipped.
            if(character.HasEquipedItem())
            {
                weaponString = character.GetEquipedItem().item.title;
            }
            else
            {
                weaponString = "NULL";
                weaponColor = grayColor;
            }

            // Lets update the UI itself:
            if(stateString != "Dead")
            {
                dataSlots[0].Setup("State:", stateString, stateColor);
                dataSlots[1].Setup("Target:", targetString, targetColor);
                dataSlots[2].Setup("Distance:", distanceString, distanceColor);
                dataSlots[3].Setup("Weapon:", weaponString, weaponColor);
            }
            else
            {
                // A dead character shows only its state; the other rows are forced to NULL in
                // gray, whatever values were computed above.
                dataSlots[0].Setup("State:", stateString, stateColor);
                dataSlots[1].Setup("Target:", "NULL", grayColor);
                dataSlots[2].Setup("Distance:", "NULL", grayColor);
                dataSlots[3].Setup("Weapon:", "NULL", grayColor);
            }
        }
    }
}
