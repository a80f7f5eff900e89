/*
 * Drives the one persistent player character from keyboard, mouse and button input. Each frame
 * `Update` first checks that the character is alive, then reads in order: movement keys, the
 * action button, a camera raycast under the cursor, toolbelt keys, mouse clicks and menu keys. It
 * then shows or hides the movement marker. The raycast stores the hit point and transform and
 * updates the hovered `SelectableObject`, which the mouse handler turns into fire, move-to or
 * default-action orders through the `CharacterController` and `BehaviorBase`. Keyboard movement
 * stops the nav mesh agent. The agent's stopped flag also hides the marker and decides whether the
 * remembered direction is recorded or turned toward.
 */
using UnityEngine;

namespace Sydetec
{
    public class PlayerController : MonoBehaviour
    {
        public int credits = 100;
        public CharacterController character;
        public BehaviorBase behavior;
        public GameObject Marker;
        public GameObject markerPointer;
        public InventoryUi inventory;
        public Camera camera;
        public GameObject cameraRig;
        public LayerMask raycastLayerMask;
        /// <summary>
        /// Remembered facing yaw in degrees. It is set by movement keys, while the agent walks a
        /// path, when firing and through `SetDirection`, and the character turns toward it while
        /// the agent is stopped.
        /// </summary>
        private float direction;
        /// <summary>
        /// Speed passed to `Move` and `MoveToPosition`: 2 normally, or 1 while the Walk button is
        /// held. `UpdateMovementInput` sets it again every frame.
        /// </summary>
        private float walkSpeed = 2.0f;

        /// <summary>
        /// Transform and point of the latest camera ray hit. Both keep their old values on frames
        /// when the ray hits nothing.
        /// </summary>
        public Transform raycastTarget;
        public Vector3 raycastTargetPoint;
        /// <summary>
        /// Hovered selectable, or null. `lastSelectedObject` holds the one before it, so `Update`
        /// can hide that object's bar chart.
        /// </summary>
        public SelectableObject selectedObject;
        public SelectableObject lastSelectedObject;


        // Start is called before the first frame update
        void Start()
        {
            // Only the object registered as the GameManager's player survives. Any other copy
            // destroys itself before anything is made persistent.
            if (GameManager.instance.playerCharacter.gameObject != gameObject)
            {
                Destroy(gameObject);
                return;
            }
            // The player and its marker both survive scene loads, which lets `SceneController`
            // place this same player at a scene link.
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(Marker.gameObject);
            // The agent is enabled but stopped, so `UpdateMovementMarker` hides the marker until
            // something clears `isStopped`.
            character.navMeshAgent.enabled = true;
            character.navMeshAgent.isStopped = true;
        }

        // Update is called once per frame
        void Update()
        {


            // A dead character ignores all input, and its selection and marker are no longer
            // updated.
            if (character.isDead)
            {
                return;
            }

            UpdateMovementInput();
            UpdateActionInput();
            // The raycast runs before `UpdateMouseInput`, so clicks act on this frame's hover
            // target. The earlier movement and action handlers do not read it.
            CameraRaycast();
            UpdateChangeItemInput();
            UpdateMouseInput();
            UpdateKeyboardInputs();
            // Runs after the movement and mouse handlers, so the marker reflects any `isStopped`
            // change they made this frame.
            UpdateMovementMarker();
            // hide barchart if selected is no longer a character
            if (selectedObject == null && lastSelectedObject != null && lastSelectedObject.selectableType == SelectableType.Character)
            {
                GameManager.instance.uiManager.barChartManager.HideBarChart(lastSelectedObject.transform);
            }
        }

        /// <summary>
        /// Maps the two input axes to one of eight headings in 45-degree steps, each offset from
        /// the camera rig's yaw, and moves that way. For example, with the rig at yaw 30, Vertical
        /// alone above 0.1 gives 135 + 30 = 165 degrees, and adding Horizontal below -0.1 gives 90
        /// + 30 = 120.
        /// </summary>
        void UpdateMovementInput()
        {
            if (Input.GetButton("Walk"))
            {
                walkSpeed = 1.0f;
            }
            else
            {
                walkSpeed = 2.0f;
            }

            // Diagonal pairs are tested before single axes, because otherwise a combined input
            // would be caught by a single-axis branch first. Axis values within ±0.1 count as no
            // input.
            if (Input.GetAxis("Vertical") > 0.1f && Input.GetAxis("Horizontal") < -0.1f)
            {
                direction = 90 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                // Stopping the agent cancels any click-to-move path while keys steer directly.
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Vertical") > 0.1f && Input.GetAxis("Horizontal") > 0.1f)
            {
                direction = 180 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Vertical") < -0.1f && Input.GetAxis("Horizontal") < -0.1f)
            {
                direction = 0.0f + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Vertical") < -0.1f && Input.GetAxis("Horizontal") > 0.1f)
            {
                direction = 270 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Vertical") > 0.1f)
            {
                direction = 135 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Vertical") < -0.1f)
            {
                direction = 315 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Horizontal") > 0.1f)
            {
                direction = 225 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (Input.GetAxis("Horizontal") < -0.1f)
            {
                direction = 45 + cameraRig.transform.eulerAngles.y;
                character.Turn(direction);
                character.Move(walkSpeed);
                character.navMeshAgent.isStopped = true;
            }
            else if (character.moveSpeed == 0)
            {
                character.animator.SetFloat("speed", 0.0f);
            }

            // Runs only while no behavior action is running. Because a walking agent keeps
            // updating `direction` to the current yaw, the character keeps turning to the heading
            // it arrived with once a click-to-move ends.
            if (character.navMeshAgent.isActiveAndEnabled)
            {
                if (!behavior.hasAction)
                {
                    // remember direction whilst moving
                    if (!character.navMeshAgent.isStopped)
                    {
                        direction = character.transform.eulerAngles.y;
                    }
                    // when standing keep turning towards remembered direction
                    if (character.navMeshAgent.isStopped)
                    {
                        character.Turn(direction);
                    }
                }
            }
        }

        /// <summary>
        /// Both checks use the Action button. Holding it calls `GetItem` on every frame an item is
        /// in reach. Entering a vehicle needs a fresh press, a vehicle set on the character, and
        /// the character not already inside one.
        /// </summary>
        void UpdateActionInput()
        {
            if (character.itemInReach != null)
            {
                if (Input.GetButton("Action"))
                {
                    character.GetItem();
                }
            }
            if (!character.inVehicle && character.vehicle != null && Input.GetButtonDown("Action"))
            {
                Debug.Log("Entering Vehicle");
                GameManager.instance.vehicleManager.EnterVehicle(character.vehicle, character);
            }
        }

        void UpdateMouseInput()
        {
            // Clicks are ignored when there is no ray hit, when `MouseInputUIBlocker` reports the
            // pointer over UI, or while an inventory item is dragged. `GetButton` is used
            // throughout, so holding a button repeats its order every frame.
            if (raycastTarget != null && !MouseInputUIBlocker.BlockedByUI && !GameManager.instance.uiManager.inventoryUi.isDraging)
            {
                // Attack in place. The aim point keeps the player's own height so it is level with
                // the player. The resulting facing is stored as `direction`, which the stopped
                // agent then holds. `Fire` is called on every frame that both buttons are held.
                if (Input.GetButton("Fire1") && Input.GetButton("AlwaysAttack"))
                {
                    GameManager.instance.uiManager.HideContextMenu();
                    character.Stop();
                    behavior.StopAction();
                    Vector3 target = new Vector3(raycastTargetPoint.x, transform.position.y, raycastTargetPoint.z);
                    character.RotateToPoint(target);
                    direction = character.transform.eulerAngles.y;
                    character.navMeshAgent.isStopped = true;
                    character.Fire();
                }
                else if (raycastTarget.tag == "Floor")
                {
                    if (Input.GetButton("Fire1"))
                    {
                        GameManager.instance.uiManager.HideContextMenu();
                        Debug.Log("Move command");
                        behavior.StopAction();
                        SetMarkerPosition(raycastTargetPoint);
                        Vector3 target = new Vector3(raycastTargetPoint.x, raycastTargetPoint.y + 0.01f, raycastTargetPoint.z);
                        // Clearing `raycastTarget` right after this means that if a later ray hits
                        // nothing, the old floor hit gives no further move orders.
                        character.MoveToPosition(target, walkSpeed);
                        // remove target
                        raycastTarget = null;
                    }
                }

                else if (selectedObject != null)
                {
                    if (Input.GetButton("Fire1"))
                    {
                        GameManager.instance.uiManager.HideContextMenu();
                        // Runs the hovered object's `defaultAction`, chosen by
                        // `SelectableObject.UpdateActions` when it was highlighted, and moves the
                        // marker onto the object.
                        behavior.ExecuteAction(selectedObject.defaultAction, selectedObject, selectedObject.gameObject);
                        SetMarkerPosition(selectedObject.transform.position);

                    }
                    if (Input.GetButton("Fire2"))
                    {
                        GameManager.instance.uiManager.ShowContextMenu();
                    }
                    // A hovered living character has its hit point bar shown every frame. Once it
                    // is dead, the bar is hidden even while it is still hovered.
                    if (selectedObject.selectableType == SelectableType.Character)
                    {
                        CharacterController selectedCharacter = selectedObject.character;
                        if (!selectedCharacter.isDead)
                        {
                            GameManager.instance.uiManager.barChartManager.ShowBarChart(selectedCharacter.transform, selectedCharacter.hitpoints, selectedCharacter.maxHitPoints, false);
                        }
                        else
                        {
                            GameManager.instance.uiManager.barChartManager.HideBarChart(selectedCharacter.transform);

                        }
                    }
                }
            }

        }
        void UpdateKeyboardInputs()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("ESC key pressed");
                GameManager.instance.PauseGame();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                GameManager.instance.uiManager.ToogleInventory();
            }

        }

        /// <summary>
        /// Each Equip key toggles its toolbelt slot. A slot whose reference has no item unequips,
        /// the item already equipped is unequipped, and any other item is equipped. With nothing
        /// equipped, `equipedItem?.item` is null, so a filled slot equips. A null slot reference
        /// unequips and returns at once, so later Equip keys are not read that frame.
        /// </summary>
        void UpdateChangeItemInput()
        {
            // Slot indexes 0 to 3 need `toolbeltSlots` to hold at least four entries.
            if (Input.GetButtonDown("Equip 1"))
            {
                if (inventory.toolbeltSlots[0].itemRef == null)
                {
                    character.UnEquipItem();
                    return;
                }
                if (inventory.toolbeltSlots[0].itemRef.item != null)
                {
                    if (character.equipedItem?.item == inventory.toolbeltSlots[0].itemRef.item)
                    {
                        character.UnEquipItem();
                    }
                    else
                    {
                        character.EquipItem(inventory.toolbeltSlots[0].itemRef);
                    }
                }
                else
                {
                    character.UnEquipItem();
                }
            }
            if (Input.GetButtonDown("Equip 2"))
            {
                if (inventory.toolbeltSlots[1].itemRef == null)
                {
                    character.UnEquipItem();
                    return;
                }
                if (inventory.toolbeltSlots[1].itemRef.item != null)
                {
                    if (character.equipedItem?.item == inventory.toolbeltSlots[1].itemRef.item)
                    {
                        character.UnEquipItem();
                    }
                    else
                    {
                        character.EquipItem(inventory.toolbeltSlots[1].itemRef);
                    }
                }
                else
                {
                    character.UnEquipItem();
                }
            }
            if (Input.GetButtonDown("Equip 3"))
            {
                if (inventory.toolbeltSlots[2].itemRef == null)
                {
                    character.UnEquipItem();
                    return;
                }
                if (inventory.toolbeltSlots[2].itemRef.item != null)
                {
                    if (character.equipedItem?.item == inventory.toolbeltSlots[2].itemRef.item)
                    {
                        character.UnEquipItem();
                    }
                    else
                    {
                        character.EquipItem(inventory.toolbeltSlots[2].itemRef);
                    }
                }
                else
                {
                    character.UnEquipItem();
                }
            }
            if (Input.GetButtonDown("Equip 4"))
            {
                if (inventory.toolbeltSlots[3].itemRef == null)
                {
                    character.UnEquipItem();
                    return;
                }
                if (inventory.toolbeltSlots[3].itemRef.item != null)
                {
                    if (character.equipedItem?.item == inventory.toolbeltSlots[3].itemRef.item)
                    {
                        character.UnEquipItem();
                        return;
                    }
                    character.EquipItem(inventory.toolbeltSlots[3].itemRef);
                    return;
                }
                character.UnEquipItem();
            }
        }

        /// <summary>
        /// The ray is limited to 100 units and to `raycastLayerMask`. A miss leaves the target,
        /// point, selection and pointer marker as they were.
        /// </summary>
        void CameraRaycast()
        {
            RaycastHit hit;
            // Does the ray intersect any objects excluding the player layer
            if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f, raycastLayerMask))
            {
                raycastTargetPoint = hit.point;
                raycastTarget = hit.transform;
                SelectObject(hit.transform.gameObject);
                // `markerPointer` follows the hit point every frame, while `Marker` is only moved
                // by move and action orders.
                markerPointer.transform.position = raycastTargetPoint;
            }
        }

        /// <summary>
        /// A hit without a `SelectableObject` clears the selection and records it in
        /// `lastSelectedObject`. A new selectable unhighlights the old one and highlights itself.
        /// Hovering the same object again does nothing, so `Highlight` and its `UpdateActions` run
        /// once per hover rather than every frame.
        /// </summary>
        void SelectObject(GameObject obj)
        {
            SelectableObject selected = obj.GetComponent<SelectableObject>();
            if (selected == null)
            {
                if (selectedObject != null)
                {
                    selectedObject.StopHighlight();
                    lastSelectedObject = selectedObject;
                    selectedObject = null;
                }
                return;
            }

            if (selected != selectedObject)
            {
                if (selectedObject != null)
                {
                    selectedObject.StopHighlight();
                }
                // Switching straight from one selectable to another also records the old one,
                // which may be null.
                lastSelectedObject = selectedObject;

                selectedObject = selected;
                selectedObject.Highlight();
            }
        }


        public void SetMarkerPosition(Vector3 pos)
        { 
            if (Marker == null) return;

            Marker.transform.position = pos;
        }

        /// <summary>
        /// The marker is active exactly while the agent is not stopped, so keyboard movement and
        /// firing, which stop the agent, hide it.
        /// </summary>
        private void UpdateMovementMarker()
        {
            if (character.navMeshAgent.isStopped)
            {
                Marker.SetActive(false);
            }
            else
            {
                Marker.SetActive(true);
            }
        }
        /// <summary>
        /// Lets other code set the heading that the stopped character turns toward in
        /// `UpdateMovementInput`.
        /// </summary>
        public void SetDirection(float newDirection)
        {
            direction = newDirection;
        }

    }
}
