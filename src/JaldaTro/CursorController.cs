/*
 * Draws a software mouse cursor as a UI Image, picking a texture and screen offset from whatever
 * the pointer hovers over. PlayerEvents.OnHoverTarget calls SetCursor with the hovered object.
 * OnPositionChange keeps a cached player position that the item range checks use. When no hover
 * event has set the updated flag, Update calls SetCursor with null so the default cursor shows.
 * Each refresh creates a new Sprite, destroys the sprite from the previous refresh, and hides the
 * system cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using JaldaTro.MaxRaider;

namespace JaldaTro
{
    public class CursorController : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; any later duplicate removes its own component.
        /// </summary>
        public static CursorController instance;

        [Tooltip("The Gameobject with an image component that will be used as the mouse cursor.")]
        public Image pointerImage;

        public Texture2D defaultCursor;
        public Vector2 defaultCursorPosition;

        public Texture2D crosshairCursor;
        public Vector2 crosshairCursorPosition;

        public Texture2D pickCursor;
        public Vector2 pickCursorPosition;

        public Texture2D dialogCursor;
        public Vector2 dialogCursorPosition;

        /// <summary>
        /// Holds the last value from OnPositionChange. It is the zero vector until the first event,
        /// so earlier item checks measure distance from the world origin.
        /// </summary>
        private Vector3 playerPosition;
        /// <summary> The sprite made by the last refresh; the next one destroys it. </summary>
        private Sprite cursorSprite;

        private bool updated = false; //when true, this component has already run manually if not, let the Update method check once and then stop

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component, so a duplicate's GameObject stays in
                // the scene.
                Destroy(this);
            }
        }

        void OnEnable()
        {
            PlayerEvents.OnHoverTarget += SetCursor;
            PlayerEvents.OnPositionChange += SetPlayerPosition;
        }

        void OnDisable()
        {
            PlayerEvents.OnHoverTarget -= SetCursor;
            PlayerEvents.OnPositionChange -= SetPlayerPosition;
        }

        /// <summary>
        /// With no hover events, this alternates between frames. A frame with updated false calls
        /// SetCursor(null), which sets the flag, so the next frame only clears it. A hover event in
        /// between sets the flag and skips the next null refresh.
        /// </summary>
        void Update()
        {
            if (updated == false)
            {
                //If set cursor wasn't run manually last frame, run it
                SetCursor(null);
            }
            else
            {
                //If we ran it last frame, don't run it this frame
                updated = false;
            }
        }

        /// <summary>
        /// Chooses by priority. UI blocking or a null target gives the default cursor. Otherwise a
        /// character found under the target's root wins over a WorldItem, which wins over a
        /// WorldItemContainer, and anything else gets the crosshair.
        /// </summary>
        private void SetCursor(GameObject target)
        {
            updated = true;
            Vector2 offset = new Vector2();
            Texture2D tex = null;

            if (MouseInputUIBlocker.BlockedByUI || target == null)
            {
                tex = defaultCursor;
                offset = defaultCursorPosition;
            }
            else
            {
                // The search starts from the hierarchy root, so hovering any child object of a
                // character still finds its CharacterController.
                CharacterController targetCharacterController = target.transform.root.GetComponentInChildren<CharacterController>();
                WorldItem targetWorldItem = target.GetComponent<WorldItem>();
                WorldItemContainer targetWorldItemContainer = target.GetComponent<WorldItemContainer>();

                if (targetCharacterController != null)
                {
                    // The player's own character keeps the default cursor. The match is by
                    // unique_name, not by object reference.
                    if (targetCharacterController.unique_name == GameController.instance.playerController.character.unique_name)
                    {
                        tex = defaultCursor;
                        offset = defaultCursorPosition;
                    }
                    else if (targetCharacterController.faction.IsEnemy(GameController.instance.playerController.character.faction.title) == false)
                    {
                        // A non-enemy character shows the dialog cursor only within 4 units of the
                        // player character's live transform. For example, at 4.5 units the default
                        // cursor shows instead.
                        if (Vector3.Distance(targetCharacterController.transform.position, GameController.instance.playerController.character.transform.position) > 4)
                        {
                            tex = defaultCursor;
                            offset = defaultCursorPosition;
                        }
                        else
                        {
                            tex = dialogCursor;
                            offset = dialogCursorPosition;
                        }
                    }
                    else
                    {
                        // Characters whose faction IsEnemy reports true for the player's faction
                        // title get the crosshair.
                        tex = crosshairCursor;
                        offset = crosshairCursorPosition;
                    }
                }
                else if (targetWorldItem != null)
                {
                    // Items and containers use a 3 unit pick range measured from the cached
                    // playerPosition. At exactly 3 units the pick cursor still shows, because the
                    // test is strictly greater than 3.
                    if (Vector3.Distance(targetWorldItem.transform.position, playerPosition) > 3)
                    {
                        tex = defaultCursor;
                        offset = defaultCursorPosition;
                    }
                    else
                    {
                        tex = pickCursor;
                        offset = pickCursorPosition;
                    }
                }
                else if (targetWorldItemContainer != null)
                {
                    if (Vector3.Distance(targetWorldItemContainer.transform.position, playerPosition) > 3)
                    {
                        tex = defaultCursor;
                        offset = defaultCursorPosition;
                    }
                    else
                    {
                        tex = pickCursor;
                        offset = pickCursorPosition;
                    }
                }
                else
                {
                    tex = crosshairCursor;
                    offset = crosshairCursorPosition;
                }
            }

            // Only a fixed 32 by 32 pixel region from the bottom-left corner of the chosen texture
            // becomes the sprite.
            Sprite spt = Sprite.Create(tex, new Rect(0, 0, 32, 32), Input.mousePosition);

            //Position the cursor image 
            pointerImage.transform.position = new Vector3(Input.mousePosition.x + offset.x, Input.mousePosition.y + offset.y, 0);

            //Set the cursor image
            pointerImage.sprite = spt;
            // A new Sprite is created on every call, so destroying the previous one after the swap
            // keeps refreshes from piling up sprite objects.
            if (cursorSprite != null)
            {
                Destroy(cursorSprite);
            }
            cursorSprite = spt;

            //Hide the actual cursor
            Cursor.visible = false;
        }

        /// <summary>
        /// Fed by OnPositionChange and read only by the item and container range checks.
        /// </summary>
        private void SetPlayerPosition(Vector3 position)
        {
            playerPosition = position;
        }

        /// <summary>
        /// Deactivating the GameObject runs OnDisable, which unsubscribes the hover events, and
        /// stops Update, so the pointer image is no longer refreshed. ShowCursor subscribes again
        /// through OnEnable.
        /// </summary>
        public void HideCursor() 
        {
            this.gameObject.SetActive(false);
        }

        public void ShowCursor()
        {
            this.gameObject.SetActive(true);
        }
    }
}
