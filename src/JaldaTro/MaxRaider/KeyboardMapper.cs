/*
 * Turns keyboard and mouse input into commands for the player character each frame: movement,
 * turning toward the mouse, attacks, item pickup, container and dialogue interaction, toolbelt
 * equipping and reloading. Update sets things up once a character is assigned. It then raycasts
 * the mouse into the world, places the aim and camera markers and runs the input handlers in a
 * fixed order. Subscriptions made in OnEnable track inventory open/close, pause, game over, scene
 * loads and respawn positioning, and these flags decide which input is handled. A global-map scene
 * hides the character, cameras and markers; any other scene shows them again.
 */
using Cinemachine;
using JaldaTro.Actions;
using JaldaTro.Events;
using JaldaTro.Utilities;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JaldaTro.MaxRaider
{
    public class KeyboardMapper : MonoBehaviour
    {
        public CharacterController character;
        public string playerItemContainerTitle = "PlayerInventory";
        public string toolbeltItemContainerTitle = "Toolbelt";
        /// <summary>
        /// If this is left unassigned, Initialize takes the second ItemContainer on the character.
        /// </summary>
        public ItemContainer toolbeltItemContainer;
        /// <summary>
        /// Aim target for the character's AimIK and AimController. It moves to the mouse point each
        /// frame and is kept across scene loads.
        /// </summary>
        public GameObject pointerMaker;
        /// <summary>
        /// Placed at the mouse point, but never farther than maxCameraMarkerDistance from the
        /// character. It is kept across scene loads.
        /// </summary>
        public GameObject cameraMaker;
        /// <summary>
        /// Only colliders on these layers can set mousePos and mouseTarget.
        /// </summary>
        public LayerMask raycastLayerMask;
        public AimController aimController;
        public GameObject objCamera;
        public GameObject objCameraVirtual;
        public GameObject objCameraTargetGroup;

        /// <summary>
        /// World point under the mouse, with its height clamped to 1.3–1.9. CalculateMarkers sets
        /// it back to oldMousePos when the point lies too close to the character.
        /// </summary>
        Vector3 mousePos;
        Vector3 oldMousePos;
        /// <summary>
        /// Last object the mouse ray hit. When a ray hits nothing, it keeps its previous value.
        /// </summary>
        GameObject mouseTarget;
        float speed;
        float direction;
        Vector2 old_directional_keys;
        float smooth_counter;

        bool isInventoryOpen;
        /// <summary>
        /// Cleared at the start of every GetAttack and set when that call queues an attack.
        /// GetReloadKey refuses to reload while it is set.
        /// </summary>
        bool isAttacking;
        /// <summary>
        /// Set when a reload command is queued and cleared by the character's "-ReloadDone" event.
        /// While it is set, firearms do not shoot and no new reload starts.
        /// </summary>
        bool isReloading;
        /// <summary>
        /// Together with reloadMessageCounter, this limits the "Magazine Full!" message to once per
        /// two seconds.
        /// </summary>
        bool reloadMessage;
        float reloadMessageCounter;
        bool initialized;
        bool isGameOver;
        bool isGamePaused;
        bool isGlobalMap;

        /// <summary>
        /// Cleared when a hand-weapon or unarmed attack starts. It is restored by the
        /// "-AnimationMeleeEnd" event or by repositioning. While it is false, the world movement
        /// input is zeroed.
        /// </summary>
        bool canMove = true;
        /// <summary>
        /// Cleared for 0.3 s after an item pickup, which blocks attacks in that window, even if
        /// Fire1 is still held.
        /// </summary>
        bool canAttack = true;

        public float maxCameraMarkerDistance = 20.0f;

        /// <summary>
        /// Loading a scene with this name switches the mapper into global-map mode.
        /// </summary>
        public string globalMapSceneName = "GlobalMap";

        /// <summary>
        /// Each subscription here has a matching removal in OnDisable. A handler added here without
        /// a removal there stays attached after this object is disabled.
        /// </summary>
        void OnEnable()
        {
            ItemContainerEvents.StartListeningOnOpen(playerItemContainerTitle, SetInventoryOpen);
            ItemContainerEvents.StartListeningOnClose(playerItemContainerTitle, SetInventoryClosed);
            PlayerEvents.OnSetPlayerPosition += SetPlayerPosition;

            SceneManager.sceneLoaded += OnSceneLoaded;
            GamePlayEvents.OnGameOver += OnGameOver;

            GamePlayEvents.OnGamePaused += OnGamePaused;
            GamePlayEvents.OnGameUnpaused += OnGameUnpaused;

        }

        void OnDisable()
        {
            ItemContainerEvents.StopListeningOnOpen(playerItemContainerTitle, SetInventoryOpen);
            ItemContainerEvents.StopListeningOnClose(playerItemContainerTitle, SetInventoryClosed);

            PlayerEvents.OnSetPlayerPosition -= SetPlayerPosition;

            SceneManager.sceneLoaded -= OnSceneLoaded;
            GamePlayEvents.OnGameOver -= OnGameOver;
            GamePlayEvents.OnGamePaused -= OnGamePaused;
            GamePlayEvents.OnGameUnpaused -= OnGameUnpaused;
        }

        // Use this for initialization
        void Start()
        {
            // Update retries this too, so a character assigned after Start is still set up exactly
            // once.
            if (!initialized && character != null)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Wires the toolbelt container, the aim targets and the persistent markers to the current
        /// character. It needs a non-null character and runs once, guarded by initialized.
        /// </summary>
        private void Initialize()
        {
            if (toolbeltItemContainer == null)
            {
                // The first ItemContainer is the one ToogleInventory treats as the player
                // inventory. The character needs at least two of these components, or this index
                // throws.
                toolbeltItemContainer = character.GetComponents<ItemContainer>()[1];
            }
            if (toolbeltItemContainer != null)
            {
                // The toolbelt container is opened here and again after every scene load that is
                // not the global map.
                CommandInvoker.AddCommand(new OpenItemContainerCommand(toolbeltItemContainerTitle, toolbeltItemContainer));
            }
            // Kept across scene loads so that the aim targets, which are set to pointerMaker
            // below, stay valid after a level change.
            DontDestroyOnLoad(pointerMaker);
            DontDestroyOnLoad(cameraMaker);
            AimIK aim = character.GetComponentInChildren<AimIK>();
            if (aim != null)
            {
                aim.solver.target = pointerMaker.transform;
            }
            // Replaces any inspector value with the AimController found under the character.
            // CalculateMarkers reads its weight without a null check, so the character needs one.
            aimController = character.GetComponentInChildren<AimController>();
            if (aimController != null)
            {
                aimController.target = pointerMaker.transform;
            }
            initialized = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (!initialized && character != null)
            {
                Initialize();
            }

            GetPauseKey();
            // Both pause and the global map skip all gameplay input, as does a character not yet
            // assigned; only the pause key stays live.
            if (isGamePaused || isGlobalMap || !initialized)
            {
                return;
            }

            // Raycasting and hover events run before the death check, so they still fire for a
            // dead character.
            CameraRaycast();
            if (mouseTarget != null)
            {
                PlayerEvents.HoverTarget(mouseTarget);
            }
            // A dead character gets no interaction, movement, toolbelt or reload input.
            if (character.IsDead())
            {
                return;
            }

            // GetAttack, called from here, passes the raw mouse point to melee commands.
            // CalculateMarkers then may reset mousePos, and movement and turning read that reset
            // value.
            CheckMouseTarget();
            CalculateMarkers();


            GetMovementKeys();
            TurnCharacterToMousePointer();
            GetToolbeltKeys();
            GetReloadKey();
            // Sent on every frame that reaches this point, even when the character did not move.
            PlayerEvents.PositionChange(character.transform.position);
        }

        void CalculateMarkers()
        {
            // A mouse point within 1.5 units of the character, or over the character itself, is
            // rejected: mousePos goes back to the last accepted point and the aim weight drops to
            // 0. Otherwise the weight rises by 2 per second while it is below 1, taking about half
            // a second to go from 0 to 1.
            float distance = Vector3.Distance(mousePos, character.transform.position);
            if ((distance > 1.5f) && mouseTarget != character.gameObject)
            {
                oldMousePos = mousePos;
                if (aimController.weight < 1)
                {
                    aimController.weight += (2.0f * Time.deltaTime);
                }
            }
            else
            {
                mousePos = oldMousePos;
                aimController.weight = 0;
            }


            // Keeps the camera marker inside a circle around the character. With the default 20, a
            // mouse point 30 units away puts the marker 20 units out along the same direction. The
            // distance tested is the one measured before any reset above.
            if (distance > maxCameraMarkerDistance)
            {
                float distance2;
                Vector3 directionVector = mousePos - character.transform.position;
                distance2 = directionVector.magnitude;
                Vector3 direction = directionVector / distance2;
                cameraMaker.transform.position = character.transform.position + (direction.normalized * maxCameraMarkerDistance);

            }
            else
            {
                cameraMaker.transform.position = mousePos;
            }

            pointerMaker.transform.position = mousePos;
        }

        /// <summary>
        /// A turn command is queued on every live frame, even while movement is locked.
        /// </summary>
        void TurnCharacterToMousePointer()
        {
            CommandInvoker.AddCommand(new TurnCommand(character, mousePos));
        }

        /// <summary>
        /// Chooses one action from what the mouse is over, in this priority order: world item,
        /// world container, another character, anything else. Pickup and containers need a distance
        /// under 3, dialogue a distance under 4. An interaction returns before any attack is tried.
        /// </summary>
        void CheckMouseTarget()
        {
            if (mouseTarget != null)
            {
                WorldItem worldItemComponent = mouseTarget.GetComponent<WorldItem>();
                WorldItemContainer worldItemContainer = mouseTarget.GetComponent<WorldItemContainer>();
                // The search starts at the target's root, so hovering any part of a character
                // hierarchy finds its controller.
                CharacterController npc = mouseTarget.transform.root.GetComponentInChildren<CharacterController>();

                float distance = Vector3.Distance(character.transform.position, mouseTarget.transform.position);
                // Over an item or a container, Fire1 only interacts. Out of range, the click does
                // nothing and no attack is made.
                if (worldItemComponent != null)
                {
                    if (Input.GetButtonDown("Fire1") && distance < 3)
                    {
                        ItemBase itemBase = ItemLibrary.GetItemByName(worldItemComponent.itemName);
                        // Firearms, hand weapons and instant-effect items go to the toolbelt
                        // container. Other items are passed a null container.
                        if (itemBase.category == ItemType.firearm || itemBase.category == ItemType.handWeapon || itemBase.category == ItemType.instantEffect)
                        {
                            CommandInvoker.AddCommand(new PickupItemCommand(character, worldItemComponent, toolbeltItemContainer));
                            GenericEvents.Trigger("Player picked up item", itemBase.title, worldItemComponent.quantity);
                        }
                        else
                        {
                            CommandInvoker.AddCommand(new PickupItemCommand(character, worldItemComponent, null));
                            GenericEvents.Trigger("Player picked up item", itemBase.title, worldItemComponent.quantity);
                        }

                        if (worldItemComponent.quantity > 1)
                        {
                            ActivityMessageEvents.Send(string.Format("Picked up {0}x {1}", worldItemComponent.quantity, worldItemComponent.itemName));
                        }
                        else
                        {
                            ActivityMessageEvents.Send("Picked up " + worldItemComponent.itemName);
                        }
                        canAttack = false;
                        StartCoroutine(Timer.Start(0.3f, false, delegate
                        {
                            canAttack = true;
                        }));
                        return;
                    }
                }
                else if (worldItemContainer != null)
                {
                    if (Input.GetButtonDown("Fire1") && distance < 3)
                    {
                        CommandInvoker.AddCommand(new OpenItemContainerCommand("GenericItemContainer", worldItemContainer.itemContainer));
                        return;
                    }
                }
                else if (npc != null)
                {
                    // Hovering the player's own character neither talks nor attacks.
                    if (npc.unique_name == character.unique_name)
                    {
                        return;
                    }

                    // A friendly character only offers dialogue. Clicking one out of range, or
                    // hovering without clicking, does nothing and starts no attack.
                    if (!npc.faction.IsEnemy(character.faction.title)) // Friendly
                    {
                        if (Input.GetButtonDown("Fire1") && distance < 4)
                        {
                            EventData data = new EventData(character.gameObject);
                            InteractionEvents.Trigger(npc.unique_name + "-StartDialogue", data);
                            return;
                        }
                    }
                    else if (canAttack)
                    {
                        GetAttack();
                        return;
                    }
                }
                else if (canAttack)
                {
                    GetAttack();
                    return;
                }
            }
            else if (canAttack)
            {
                GetAttack();
                return;
            }
        }


        /// <summary>
        /// Queues the attack that fits the equipped item. Automatic firearms shoot on every frame
        /// Fire1 is held, other firearms once per press, and no firearm shoots while reloading.
        /// Hand weapons and bare hands start a melee attack that locks movement until the
        /// character's "-AnimationMeleeEnd" event arrives.
        /// </summary>
        void GetAttack()
        {
            isAttacking = false;
            // A click over a UI element never attacks.
            if (MouseInputUIBlocker.BlockedByUI)
            {
                return;
            }

            if (character.HasEquipedItem())
            {
                ItemRef eqItem = character.GetEquipedItem();
                if (eqItem.item.category == ItemType.firearm)
                {
                    ItemBaseFirearm itemBase = (ItemBaseFirearm)eqItem.item;
                    if (itemBase.isAutomatic)
                    {
                        if (Input.GetButton("Fire1"))
                        {
                            if (!isReloading)
                            {
                                CommandInvoker.AddCommand(new ShootCommand(character));
                                isAttacking = true;
                            }
                        }
                    }
                    else
                    {
                        if (Input.GetButtonDown("Fire1"))
                        {
                            if (!isReloading)
                            {
                                CommandInvoker.AddCommand(new ShootCommand(character));
                                isAttacking = true;
                            }
                        }
                    }
                }
                else if (eqItem.item.category == ItemType.handWeapon)
                {
                    // Hand weapons use GetButton, so holding the button keeps queueing attacks.
                    // Unarmed attacks need a fresh press.
                    if (Input.GetButton("Fire1"))
                    {
                        canMove = false;
                        GenericEvents.StartListening(character.unique_name + "-AnimationMeleeEnd", AllowMovement);
                        CommandInvoker.AddCommand(new CharacterHandWeaponAttackCommand(character, mousePos));
                        isAttacking = true;
                    }
                }
            }
            else
            {
                if (!character.HasEquipedItem())
                {
                    if (Input.GetButtonDown("Fire1"))
                    {
                        CommandInvoker.AddCommand(new CharacterUnarmedAttackCommand(character, mousePos));
                        canMove = false;
                        GenericEvents.StartListening(character.unique_name + "-AnimationMeleeEnd", AllowMovement);
                        isAttacking = true;
                    }
                }
            }
        }

        /// <summary>
        /// Casts the ray up to 1000 units against raycastLayerMask. The hit height is clamped to
        /// 1.3–1.9, so a floor hit at y 0 aims at y 1.3. On a miss, both mousePos and mouseTarget
        /// keep their last values.
        /// </summary>
        void CameraRaycast()
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 1000, raycastLayerMask))
            {
                mousePos = hit.point;
                if (mousePos.y < 1.3f)
                {
                    mousePos.y = 1.3f;
                }
                else if (mousePos.y > 1.9f)
                {
                    mousePos.y = 1.9f;
                }
                mouseTarget = hit.transform.gameObject;
            }
        }

        /// <summary>
        /// Removes its own listener for the melee end event. SetPlayerPosition also calls it
        /// directly.
        /// </summary>
        void AllowMovement()
        {
            canMove = true;
            GenericEvents.StopListening(character.unique_name + "-AnimationMeleeEnd", AllowMovement);
        }

        /// <summary>
        /// Makes sure the zero-input MoveCommand is sent only once when the keys are released, not
        /// on every idle frame.
        /// </summary>
        private bool movementHasStopped;
        /// <summary>
        /// Maps the move buttons to one of eight directions, or none, and doubles the input when
        /// not walking. It then queues a MoveCommand that carries both the world input and the same
        /// input expressed in the animator's local frame.
        /// </summary>
        void GetMovementKeys()
        {
            // This local variable hides the field with the same name. It first holds the raw key
            // direction and ends up holding the animator-local input.
            Vector2 old_directional_keys, directional_keys = new Vector2(0, 0);
            // Movement
            if (Input.GetButton("move-up") && Input.GetButton("move-right"))
            {
                old_directional_keys = new Vector2(1, 1);
            }
            else if (Input.GetButton("move-right") && Input.GetButton("move-down"))
            {
                old_directional_keys = new Vector2(1, -1);
            }
            else if (Input.GetButton("move-down") && Input.GetButton("move-left"))
            {
                old_directional_keys = new Vector2(-1, -1);
            }
            else if (Input.GetButton("move-left") && Input.GetButton("move-up"))
            {
                old_directional_keys = new Vector2(-1, 1);
            }
            else if (Input.GetButton("move-up"))
            {
                old_directional_keys = new Vector2(0, 1);
            }
            else if (Input.GetButton("move-right"))
            {
                old_directional_keys = new Vector2(1, 0);
            }
            else if (Input.GetButton("move-down"))
            {
                old_directional_keys = new Vector2(0, -1);
            }
            else if (Input.GetButton("move-left"))
            {
                old_directional_keys = new Vector2(-1, 0);
            }
            else
            {
                old_directional_keys = new Vector2(0, 0);
            }

            directional_keys.x = old_directional_keys.x;
            directional_keys.y = old_directional_keys.y;

            // Walking uses speed 1.25 with unit input. Running uses speed 1.55 with doubled input,
            // so up alone becomes (0,2).
            if (Input.GetButton("Walk"))
            {
                speed = 1.25f;
            }
            else
            {
                speed = 1.55f;
                directional_keys.x = directional_keys.x * 2;
                directional_keys.y = directional_keys.y * 2;
            }

            if (directional_keys.x != 0 || directional_keys.y != 0)
            {
                movementHasStopped = false;
                float distance;
                Vector3 directionVector = mousePos - character.transform.position;
                distance = directionVector.magnitude;
                Vector3 direction = directionVector / distance;
                old_directional_keys = new Vector2(directional_keys.x - direction.x, directional_keys.y - direction.y);

                // Builds a world vector from this object's forward and right axes, converts it
                // into the animator's local frame and negates both axes. The result is the second
                // vector the MoveCommand receives.
                Vector3 inputVector = transform.forward * directional_keys.y + transform.right * directional_keys.x;
                Vector3 localStickInput = character.animator.transform.InverseTransformDirection(inputVector);
                old_directional_keys = new Vector2(localStickInput.x * -1, localStickInput.z * -1);

                // While a melee attack has movement locked, the world input is zeroed but the
                // local vector still reflects the keys.
                if (!canMove)
                {
                    directional_keys = new Vector2(0, 0);
                }

                CommandInvoker.AddCommand(new MoveCommand(character,directional_keys, old_directional_keys, speed));
            }
            else
            {
                // Runs only on the first frame after the keys are released. Because
                // directional_keys is zero here, the input vector and its local form are zero too.
                if (!movementHasStopped)
                {
                    movementHasStopped = true;
                    float distance;
                    Vector3 directionVector = mousePos - character.transform.position;
                    distance = directionVector.magnitude;
                    Vector3 direction = directionVector / distance;
                    old_directional_keys = new Vector2(directional_keys.x - direction.x, directional_keys.y - direction.y);

                    Vector3 inputVector = transform.forward * directional_keys.y + transform.right * directional_keys.x;
                    Vector3 localStickInput = character.animator.transform.InverseTransformDirection(inputVector);
                    old_directional_keys = new Vector2(localStickInput.x * -1, localStickInput.z * -1);
                    directional_keys = new Vector2(0, 0);

                    CommandInvoker.AddCommand(new MoveCommand(character, directional_keys, old_directional_keys, speed));
                }
            }
        }

        /// <summary>
        /// Opens or closes the player inventory, using the first ItemContainer on the character. It
        /// does nothing without a character or a container.
        /// </summary>
        void ToogleInventory()
        {
            if (character == null)
            {
                return;
            }
            ItemContainer itemContainer = character.gameObject.GetComponent<ItemContainer>();
            if (itemContainer == null)
            {
                return;
            }

            if (!isInventoryOpen)
            {
                OpenIventory(playerItemContainerTitle, itemContainer);
            }
            else
            {
                CloseInventory(playerItemContainerTitle);
            }
        }

        void OpenIventory(string itemContainerTitle, ItemContainer itemContainer)
        {
            isInventoryOpen = true;
            CommandInvoker.AddCommand(new OpenItemContainerCommand(itemContainerTitle, itemContainer));
        }

        void CloseInventory(string itemContainerTitle)
        {
            isInventoryOpen = false;
            CommandInvoker.AddCommand(new CloseItemContainerCommand(itemContainerTitle));
        }

        /// <summary>
        /// The open and close handlers keep isInventoryOpen correct when the container is opened or
        /// closed by event rather than by this class.
        /// </summary>
        void SetInventoryOpen(ItemContainer itemContainer)
        {
            isInventoryOpen = true;
        }

        void SetInventoryClosed()
        {
            isInventoryOpen = false;
        }

        /// <summary>
        /// The buttons "Equip 1" to "Equip 5" select toolbelt slots 0 to 4.
        /// </summary>
        void GetToolbeltKeys()
        {
            if (Input.GetButtonDown("Equip 1"))
            {
                UseToolbeltItem(0);
            }
            if (Input.GetButtonDown("Equip 2"))
            {
                UseToolbeltItem(1);
            }
            if (Input.GetButtonDown("Equip 3"))
            {
                UseToolbeltItem(2);
            }
            if (Input.GetButtonDown("Equip 4"))
            {
                UseToolbeltItem(3);
            }
            if (Input.GetButtonDown("Equip 5"))
            {
                UseToolbeltItem(4);
            }
        }

        /// <summary>
        /// A slot beyond the end of the list counts as empty and unequips the current item. A
        /// weapon is equipped only if it is not already the equipped one. An instant-effect item is
        /// used only when lastUsed exceeds its cooldownTime. Any other item category does nothing.
        /// </summary>
        void UseToolbeltItem(int n)
        {
            ItemRef itemRef;
            if (toolbeltItemContainer.ItemList.Count > n)
            {
                itemRef = toolbeltItemContainer.ItemList[n];
            }
            else
            {
                itemRef = null;
            }
            if (itemRef == null)
            {
                if (character.HasEquipedItem())
                {
                    CommandInvoker.AddCommand(new UnequipItemCommand(character));
                }
            }
            else
            {
                if (itemRef.item.category == ItemType.firearm || itemRef.item.category == ItemType.handWeapon)
                {
                    if (character.HasEquipedItem())
                    {
                        if (character.GetEquipedItem() != itemRef)
                        {
                            if (itemRef.item.category == ItemType.firearm || itemRef.item.category == ItemType.handWeapon)
                            {
                                CommandInvoker.AddCommand(new EquipItemCommand(itemRef, character));
                            }
                        }
                    }
                    else
                    {
                        if (itemRef.item.category == ItemType.firearm || itemRef.item.category == ItemType.handWeapon)
                        {
                            CommandInvoker.AddCommand(new EquipItemCommand(itemRef, character));
                        }
                    }
                }
                else if (itemRef.item.category == ItemType.instantEffect)
                {
                    ItemBaseInstantEffect itemBase = (ItemBaseInstantEffect)itemRef.item;
                    if (itemRef.lastUsed > itemBase.cooldownTime)
                    {
                        CommandInvoker.AddCommand(new UseInstantEffectItemCommand(toolbeltItemContainer, itemRef));
                    }
                }
            }
        }

        /// <summary>
        /// Reloads only a firearm with fewer rounds than ammoCapacity, and only while neither
        /// reloading nor attacking. isReloading stays set until the character's "-ReloadDone" event
        /// reaches FinishReload.
        /// </summary>
        void GetReloadKey()
        {
            reloadMessageCounter += Time.deltaTime;
            // The counter advances on every live frame, so "Magazine Full!" can show again two
            // seconds after it last appeared.
            if (reloadMessageCounter > 2.0f)
            {
                reloadMessage = false;
            }
            if (Input.GetButtonDown("Reload"))
            {
                if (!isReloading && !isAttacking)
                {
                    ItemRef itemRef = character.GetEquipedItem();
                    if (itemRef == null)
                    {
                        return;
                    }
                    if (itemRef.item.category == ItemType.firearm)
                    {
                        // Any ItemRef for a firearm is assumed to be an ItemFirearmRef, because
                        // the result of this cast is used without a check.
                        ItemFirearmRef itemFirearmRef = itemRef as ItemFirearmRef;
                        ItemBaseFirearm itemBaseFirearm = (ItemBaseFirearm)itemRef.item;
                        if (itemFirearmRef.ammo < itemBaseFirearm.ammoCapacity)
                        {
                            isReloading = true;
                            CommandInvoker.AddCommand(new CharacterReloadFirearmCommand(character, itemFirearmRef));
                            GenericEvents.StartListening(character.unique_name + "-ReloadDone", FinishReload);
                        }
                        else
                        {
                            if (!reloadMessage)
                            {
                                reloadMessage = true;
                                reloadMessageCounter = 0;
                                FloatingMessageEvents.Send("Magazine Full!", character.gameObject);
                            }
                        }
                    }
                }
            }
        }

        void FinishReload()
        {
            GenericEvents.StopListening(character.unique_name + "-ReloadDone", FinishReload);
            isReloading = false;
        }

        /// <summary>
        /// Escape pauses or resumes through the pause menu items. isGamePaused changes only when
        /// the pause and unpause events come back.
        /// </summary>
        void GetPauseKey()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!isGamePaused)
                {
                    MenuEvents.ExecuteMenuItem("Pause Menu", "Pause Game");
                }
                else
                {
                    MenuEvents.ExecuteMenuItem("Pause Menu", "Resume Game");
                }
            }
        }

        void OnGamePaused()
        {
            isGamePaused = true;
        }

        void OnGameUnpaused()
        {
            isGamePaused = false;
        }

        /// <summary>
        /// Moves the character's whole root hierarchy to the given pose and re-enables movement. It
        /// then re-equips the held item, or cancels the character's actions if nothing is equipped.
        /// </summary>
        void SetPlayerPosition(Vector3 position, Quaternion rotation)
        {
            Debug.Log("Setting Player initial position.");
            if (character == null)
            {
                return;
            }

            CommandInvoker.AddCommand(new ObjectChangePositionCommand(character.transform.root.gameObject, position, rotation));
            AllowMovement();
            if (character.HasEquipedItem())
            {
                CommandInvoker.AddCommand(new EquipItemCommand(character.GetEquipedItem(), character));
            }
            else
            {
                CommandInvoker.AddCommand(new CancelAtionsCommand(character));
            }
        }

        /// <summary>
        /// Resets the character's local position on every scene load. The global map closes both
        /// containers and hides the character, cameras and markers. Any other scene leaves
        /// global-map mode and, unless the game is over, reopens the toolbelt and shows them all
        /// again.
        /// </summary>
        void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            if (character == null)
            {
                return;
            }

            character.transform.localPosition = Vector3.zero;

            if (scene.name == globalMapSceneName)
            {
                isGlobalMap = true;
                CloseInventory(toolbeltItemContainerTitle);
                CloseInventory(playerItemContainerTitle);
                character.transform.root.gameObject.SetActive(false);
                objCamera.SetActive(false);
                objCameraVirtual.SetActive(false);
                objCameraTargetGroup.SetActive(false);
                pointerMaker.SetActive(false);
                cameraMaker.SetActive(false);
            }
            else
            {
                Debug.Log("Setting player character in level");
                isGlobalMap = false;
                // After game over, only isGlobalMap is cleared; the character, cameras and markers
                // stay as they were.
                if (isGameOver)
                {
                    return;
                }

                if (toolbeltItemContainer != null)
                {
                    CommandInvoker.AddCommand(new OpenItemContainerCommand(toolbeltItemContainerTitle, toolbeltItemContainer));
                }
                else
                {
                    Debug.LogError("KeyboardMapper doesn't have a reference for toolbeltItemContainer");
                }
                character.transform.root.gameObject.SetActive(true);
                objCamera.SetActive(true);
                objCameraVirtual.SetActive(true);
                objCameraTargetGroup.SetActive(true);
                pointerMaker.SetActive(true);
                cameraMaker.SetActive(true);
            }
        }

        /// <summary>
        /// Update does not read this flag. It only stops OnSceneLoaded from restoring the character
        /// in later scenes.
        /// </summary>
        void OnGameOver(GameOverCause cause)
        {
            isGameOver = true;
            CloseInventory(toolbeltItemContainerTitle);
            CloseInventory(playerItemContainerTitle);
        }
    }
}
