/*
 * Makes a scene object hoverable and actionable. `Highlight` adds its renderers to the main
 * camera's `EasyOutlineSystem` list and sets the outline color, while `StopHighlight` and
 * `OnDestroy` remove them again. `GetHighlightColor` chooses the color from type, faction
 * hostility, death and clue status. `UpdateActions` runs on each highlight, rebuilds
 * `availableActions` and fixes `defaultAction`, which `PlayerController` runs on a left click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sydetec
{
    public class SelectableObject : MonoBehaviour
    {
        public SelectableType selectableType;
        /// <summary>
        /// This field hides the inherited `Object.name`, so `name` in this class reads the field.
        /// The error message below uses `gameObject.name` to show the object's own name.
        /// </summary>
        public string name;
        public bool isClue;
        public MeshRenderer mesh;
        public SkinnedMeshRenderer skinnedMesh;
        public CharacterController character;
        public Vehicle vehicle;
        public Fungus.Flowchart flowchart;
        public string lookAtNode;
        public string dialogNode;
        public string deadNode;
        /// <summary>
        /// The last color computed by `GetHighlightColor`, stored as well as returned.
        /// </summary>
        public Color currentHighlightColor;
        public CharacterActions defaultAction;
        public List<CharacterActions> availableActions;
        /// <summary>
        /// Set once a default is chosen during an `UpdateActions` pass. While it is true,
        /// `SetDefaultAction` ignores later calls.
        /// </summary>
        bool hasDefaultAction;
        /// <summary>
        /// Keeps `Highlight` from adding the renderers to the outline list a second time while the
        /// object is hovered.
        /// </summary>
        bool isHighlighted;
        EasyOutlineSystem outlineSystem;
        bool clueFound;
        /// <summary>
        /// Runs as a coroutine. Its checks only log errors; they do not disable the component.
        /// </summary>
        IEnumerator Start()
        {
            if (name == "" || name == null)
            {
                Debug.LogError("SelectableObject (" + gameObject.name + ") has no name! ");
            }
            if (mesh == null && skinnedMesh == null)
            {
                Debug.LogError("No MeshRenderer or SkinnedMeshRenderer found for SelectableObject " + name);
            }
            // Requires Camera.main with EasyOutlineSystem; without it Highlight and OnDestroy
            // throw. A game scene loaded alongside a level opened directly brings it a frame later.
            while (Camera.main == null)
            {
                yield return null;
            }
            outlineSystem = Camera.main.gameObject.GetComponent<EasyOutlineSystem>();
            if (outlineSystem == null)
            {
                Debug.LogError("Could not find the EasyOutlineSystem component on main camera");
            }
            if (selectableType == SelectableType.Character && character == null)
            {
                Debug.LogError("No CharacterController component found for SelectableObject " + name);
            }
            // Called here to fill `currentHighlightColor`. It needs `GameManager.instance` and,
            // for characters, `character`.
            GetHighlightColor();
        }

        /// <summary>
        /// Takes this object's renderers out of the shared outline list, so the list keeps no
        /// destroyed renderers.
        /// </summary>
        void OnDestroy()
        {
            if (mesh != null)
            {
                outlineSystem.rendererList.Remove(mesh);
            }
            if (skinnedMesh != null)
            {
                outlineSystem.rendererList.Remove(skinnedMesh);
            }
        }

        /// <summary>
        /// `outlineColor` is a single value on the shared outline system, so each `Highlight` sets
        /// it from this object. Actions are rebuilt on every highlight, so they reflect current
        /// death and hostility.
        /// </summary>
        public void Highlight()
        {
            if (isHighlighted)
            {
                return;
            }
            Debug.Log("Highlighting " + name);
            isHighlighted = true;
            if (mesh != null)
            {
                outlineSystem.rendererList.Add(mesh);
            }
            if (skinnedMesh != null)
            {
                outlineSystem.rendererList.Add(skinnedMesh);
            }
            outlineSystem.outlineColor = GetHighlightColor();
            UpdateActions();
        }
        public void StopHighlight()
        {
            isHighlighted = false;
            if (mesh != null)
            {
                outlineSystem.rendererList.Remove(mesh);
            }
            if (skinnedMesh != null)
            {
                outlineSystem.rendererList.Remove(skinnedMesh);
            }
        }

        /// <summary>
        /// Chooses a color by type, then `isClue` overrides it. For example, a dead enemy character
        /// gets `objectColor` because death replaces the enemy color, and any clue gets `clueColor`
        /// whatever its type or state.
        /// </summary>
        public Color GetHighlightColor()
        {
            Color col = new Color();
            // set default color depending on selectableType
            switch (selectableType)
            {
                case SelectableType.Character:
                    Factions selectorFaction = GameManager.instance.playerCharacter.faction;
                    if (GameManager.instance.factionManager.IsEnemy(selectorFaction, character.faction))
                    {
                        col = GameManager.instance.enemyColor;
                    }
                    else
                    {
                        col = GameManager.instance.friendColor;
                    }
                    if (character.isDead)
                    {
                        col = GameManager.instance.objectColor;
                    }
                    break;
                case SelectableType.Item:
                    col = GameManager.instance.objectColor;
                    break;
                case SelectableType.Object:
                    col = GameManager.instance.objectColor;
                    break;
                case SelectableType.Vehicle:
                    // An empty vehicle uses `objectColor`. Otherwise hostility is judged from the
                    // first occupant, which must carry a `CharacterController`.
                    if (vehicle.characters.Count == 0)
                    {
                        col = GameManager.instance.objectColor;
                    }
                    else
                    {
                        CharacterController c = vehicle.characters[0].GetComponent<CharacterController>();
                        if (GameManager.instance.factionManager.IsEnemy(GameManager.instance.playerCharacter.faction, c.faction))
                        {
                            col = GameManager.instance.enemyColor;
                        }
                        else
                        {
                            col = GameManager.instance.friendColor;
                        }
                    }
                    break;
                default:
                    col = GameManager.instance.objectColor;
                    break;
            }
            // Override default color if it's a clue
            if (isClue)
            {
                col = GameManager.instance.clueColor;
            }
            // save and all
            currentHighlightColor = col;
            return col;
        }

        /// <summary>
        /// Clears `availableActions` and refills it in branch order; the first `SetDefaultAction`
        /// call in the pass wins. Only `hasDefaultAction` is reset, so if no branch adds anything,
        /// `defaultAction` keeps its earlier value.
        /// </summary>
        public void UpdateActions()
        {
            hasDefaultAction = false;
            availableActions.Clear();
            var gameManager = GameManager.instance;
            bool isEnemy = false;
            switch (selectableType)
            {
                case SelectableType.Character:
                    Factions selectorFaction = gameManager.playerCharacter.faction;
                    isEnemy = gameManager.factionManager.IsEnemy(selectorFaction, character.faction);
                    // A living enemy gets only `RangedAttack`. A living friend with both
                    // `dialogNode` and `lookAtNode` gets `Dialog` then `LookAt`, with `Dialog` as
                    // the default.
                    if (!character.isDead && isEnemy)
                    {
                        availableActions.Add(CharacterActions.RangedAttack);
                        SetDefaultAction(CharacterActions.RangedAttack);
                    }

                    if (!character.isDead && !isEnemy)
                    {
                        if (flowchart != null && dialogNode != "")
                        {
                            availableActions.Add(CharacterActions.Dialog);
                            SetDefaultAction(CharacterActions.Dialog);
                        }
                        if (flowchart != null && lookAtNode != "")
                        {
                            availableActions.Add(CharacterActions.LookAt);
                            SetDefaultAction(CharacterActions.LookAt);
                        }
                    }

                    // A dead character offers `Dialog` if `deadNode` is set, and always
                    // `PickupItem`. `Dialog` is the default when present; otherwise `PickupItem`
                    // is.
                    if (character.isDead)
                    {
                        if (flowchart != null && deadNode != "")
                        {
                            availableActions.Add(CharacterActions.Dialog);
                            SetDefaultAction(CharacterActions.Dialog);
                        }
                        availableActions.Add(CharacterActions.PickupItem);
                        SetDefaultAction(CharacterActions.PickupItem);

                    }
                    break;

                // A clue item with a `lookAtNode` gets `LookAt` as its default. Any other item
                // defaults to `PickupItem`, with `LookAt` listed after it when `lookAtNode` is
                // set.
                case SelectableType.Item:
                    if (isClue && flowchart != null && lookAtNode != "")
                    {
                        availableActions.Add(CharacterActions.LookAt);
                        SetDefaultAction(CharacterActions.LookAt);
                    }

                    availableActions.Add(CharacterActions.PickupItem);
                    SetDefaultAction(CharacterActions.PickupItem);
                    if (flowchart != null && lookAtNode != "")
                    {
                        availableActions.Add(CharacterActions.LookAt);
                    }
                    break;

                // An object without a flowchart gets no actions.
                case SelectableType.Object:

                    if (flowchart != null && dialogNode != "")
                    {
                        availableActions.Add(CharacterActions.Dialog);
                        SetDefaultAction(CharacterActions.Dialog);
                    }

                    if (flowchart != null && lookAtNode != "")
                    {
                        availableActions.Add(CharacterActions.LookAt);
                        SetDefaultAction(CharacterActions.LookAt);
                    }

                    break;

                case SelectableType.Vehicle:
                    if (vehicle.characters.Count == 0)
                    {
                        availableActions.Add(CharacterActions.EnterVehicle);
                        SetDefaultAction(CharacterActions.EnterVehicle);
                    }
                    else
                    {
                        CharacterController c = vehicle.characters[0].GetComponent<CharacterController>();
                        isEnemy = GameManager.instance.factionManager.IsEnemy(GameManager.instance.playerCharacter.faction, c.faction);
                        if (isEnemy)
                        {
                            availableActions.Add(CharacterActions.RangedAttack);
                            SetDefaultAction(CharacterActions.RangedAttack);
                        }
                        else
                        {
                            availableActions.Add(CharacterActions.EnterVehicle);
                            SetDefaultAction(CharacterActions.EnterVehicle);
                        }
                    }

                    // `EnterVehicle` or `RangedAttack` has already taken the default by this
                    // point, so for vehicles `LookAt` is listed but never becomes the default.
                    if (flowchart != null && lookAtNode != "")
                    {
                        availableActions.Add(CharacterActions.LookAt);
                        SetDefaultAction(CharacterActions.LookAt);
                    }
                    break;
            }
        }

        /// <summary>
        /// The first call wins until `UpdateActions` resets `hasDefaultAction`.
        /// </summary>
        void SetDefaultAction(CharacterActions action)
        {
            if (hasDefaultAction)
            {
                return;
            }
            hasDefaultAction = true;
            defaultAction = action;
        }


    }
}
