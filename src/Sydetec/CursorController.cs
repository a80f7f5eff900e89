/*
 * Draws a software cursor as a UI Image. Over the world it picks a texture and offset from the
 * hovered object's default action; over UI it uses inventory hover and drag state. Each frame it
 * then moves the Image to the mouse plus that offset. SetSprite caches the sprite so a new one is
 * built only when the texture changes, and showCursor sets system cursor visibility every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sydetec
{
    public class CursorController : MonoBehaviour
    {
        /// <summary>
        /// The Image that follows the mouse and shows the chosen cursor.
        /// </summary>
        public Image mousePointerImage;
        public bool showCursor;

        /// <summary>
        /// Each texture is paired with a Vector2 that becomes the hotspot offset while that cursor
        /// is shown.
        /// </summary>
        public Texture2D cancelCursor;
        public Vector2 cancelCursorPosition;
        public Texture2D clueCursor;
        public Vector2 clueCursorPosition;
        public Texture2D crosshairCursor;
        public Vector2 crosshairCursorPosition;
        public Texture2D defaultCursor;
        public Vector2 defaultCursorPosition;
        public Texture2D dialogCursor;
        public Vector2 dialogCursorPosition;
        public Texture2D hackCursor;
        public Vector2 hackCursorPosition;
        public Texture2D keyCursor;
        public Vector2 keyCursorPosition;
        public Texture2D lockpickCursor;
        public Vector2 lockpickCursorPosition;
        public Texture2D lookCursor;
        public Vector2 lookCursorPosition;
        public Texture2D pickCursor;
        public Vector2 pickCursorPosition;
        public Texture2D pickpocketCursor;
        public Vector2 pickpocketCursorPosition;
        public Texture2D useCursor;
        public Vector2 useCursorPosition;

        GameManager gm;
        /// <summary>
        /// Found in Start on GameManager's playerCharacter, which must therefore carry a
        /// PlayerController.
        /// </summary>
        PlayerController player;
        private Sprite cursorSprite;
        private Texture2D cursorSpriteTexture;
        /// <summary>
        /// The offset from the mouse to where the Image is drawn, rewritten on every frame.
        /// </summary>
        public Vector2 hotspot;


        void Start()
        {
            gm = GameManager.instance;
            player = gm.playerCharacter.GetComponent<PlayerController>();
            Cursor.visible = showCursor;
        }

        void Update()
        {
            // The UI blocker flag decides between world-based and UI-based cursor choice.
            if ( !MouseInputUIBlocker.BlockedByUI )
            {
                SelectCursor();
            }
            else
            {
                SelectUiCursor();
            }

            // Mouse position is in screen pixels, so the Image needs a screen-space canvas.
            // Example: mouse at (400, 300) with hotspot (8, -8) puts it at (408, 292).
            mousePointerImage.transform.position = new Vector3( Input.mousePosition.x + hotspot.x, Input.mousePosition.y + hotspot.y, 0f );
            mousePointerImage.sprite = cursorSprite;
            Cursor.visible = showCursor;
        }

        private void SelectCursor()
        {
            // Holding AlwaysAttack overrides every other choice with the crosshair.
            if ( Input.GetButton( "AlwaysAttack" ) == true )
            {
                hotspot = crosshairCursorPosition;
                SetSprite( crosshairCursor );

                return;
            }

            if ( player.selectedObject != null )
            {
                // Several actions share the use cursor and both attacks share the crosshair. Any
                // action without a case falls to the default cursor.
                switch ( player.selectedObject.defaultAction )
                {
                    case CharacterActions.Dialog:
                        hotspot = dialogCursorPosition;
                        SetSprite( dialogCursor );
                        break;
                    case CharacterActions.PickupItem:
                        hotspot = pickCursorPosition;
                        SetSprite( pickCursor );
                        break;
                    case CharacterActions.LookAt:
                        hotspot = lookCursorPosition;
                        SetSprite( lookCursor );
                        break;
                    case CharacterActions.RangedAttack:
                        hotspot = crosshairCursorPosition;
                        SetSprite( crosshairCursor );
                        break;
                    case CharacterActions.MeleeAttack:
                        hotspot = crosshairCursorPosition;
                        SetSprite( crosshairCursor );
                        break;
                    case CharacterActions.OpenContainer:
                        hotspot = useCursorPosition;
                        SetSprite( useCursor );
                        break;
                    case CharacterActions.Heal:
                        hotspot = useCursorPosition;
                        SetSprite( useCursor );
                        break;
                    case CharacterActions.OpenDoor:
                        hotspot = useCursorPosition;
                        SetSprite( useCursor );
                        break;
                    case CharacterActions.Unlock:
                        hotspot = keyCursorPosition;
                        SetSprite( keyCursor );
                        break;
                    case CharacterActions.Lockpick:
                        hotspot = lockpickCursorPosition;
                        SetSprite( lockpickCursor );
                        break;
                    case CharacterActions.Use:
                        hotspot = useCursorPosition;
                        SetSprite( useCursor );
                        break;
                    case CharacterActions.Hack:
                        hotspot = hackCursorPosition;
                        SetSprite( hackCursor );
                        break;
                    case CharacterActions.Steal:
                        hotspot = pickpocketCursorPosition;
                        SetSprite( pickpocketCursor );
                        break;
                    case CharacterActions.EnterVehicle:
                        hotspot = useCursorPosition;
                        SetSprite( useCursor );
                        break;
                    default:
                        hotspot = defaultCursorPosition;
                        SetSprite( defaultCursor );
                        break;
                }
            }
            else
            {
                hotspot = defaultCursorPosition;
                SetSprite( defaultCursor );
            }
        }

        /// <summary>
        /// A hovered slot only counts when it holds an actual item. Dragging shows the pick cursor
        /// even with no hover.
        /// </summary>
        private void SelectUiCursor()
        {
            if ( GameManager.instance.uiManager.inventoryUi.hoverItemRef != null && GameManager.instance.uiManager.inventoryUi.hoverItemRef.item != null )
            {
                hotspot = pickCursorPosition;
                SetSprite( pickCursor );
            }
            else if ( GameManager.instance.uiManager.inventoryUi.isDraging == true )
            {
                hotspot = pickCursorPosition;
                SetSprite( pickCursor );
            }
            else
            {
                hotspot = defaultCursorPosition;
                SetSprite( defaultCursor );
            }
        }

        void SetSprite( Texture2D cursorTexture )
        {
            // Creates a new sprite only when the cursor changes, destroying the one it replaces,
            // from the 32 by 32 lower-left region, so textures must be at least that size.
            if ( cursorSprite != null )
            {
                if ( cursorSpriteTexture == cursorTexture )
                {
                    return;
                }
                Destroy( cursorSprite );
            }
            cursorSpriteTexture = cursorTexture;
            cursorSprite = Sprite.Create( cursorTexture, new Rect( 0f, 0f, 32f, 32f ), Input.mousePosition );
        }
    }
}
