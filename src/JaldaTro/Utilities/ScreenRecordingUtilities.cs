/*
 * A single MonoBehaviour instance that, once switched on by a console command, reads key presses
 * each frame to hide the UI, step the camera distance, swap to a free camera and raise a roof
 * event. The console command flips the active flag. On activation it saves the framing
 * transposer's minimum and maximum distances. On deactivation it first returns to the player
 * camera, then restores those distances and shows the UI again. Zoom and free-camera actions first
 * re-resolve the current virtual camera, so the cached camera and transposer fields always follow
 * whichever camera was last found.
 */
using QFSW.QC;
using QFSW.QC.Utilities;
using Cinemachine;
using UnityEngine;
using JaldaTro.MaxRaider;
using Sydetec;

namespace JaldaTro.Utilities
{
    /// <summary>
    /// Class made to help with screen recordings
    /// </summary>
    public class ScreenRecordingUtilities : MonoBehaviour
    {

        /// <summary>
        /// Set by the first instance to wake; any later instance removes its own component in
        /// Awake.
        /// </summary>
        public static ScreenRecordingUtilities instance;

        /// <summary>
        /// Gates every key check in Update; changed only by the console command.
        /// </summary>
        public bool activate;

        public KeyCode toggleUiKey;
        /// <summary> Flag used to know if the UI is hidden </summary>
        public bool hideUi;

        [Tooltip("How much to increase or decrease the zoom by")]
        public float zoomIncrement = 1;
        /// <summary>
        /// The zoom bounds are compared against the minimum distance alone; the maximum distance
        /// moves by the same step without its own check.
        /// </summary>
        public float minZoom = 25;
        public float maxZoom = 100;

        public KeyCode zoomInKey;
        public KeyCode zoomOutKey;

        /// <summary>
        /// These hold the distances captured at activation and written back at deactivation.
        /// </summary>
        private float defaultZoom;
        private float defaultMaxZoom;

        public KeyCode freeCameraKey;
        public KeyCode toogleRoofsKey = KeyCode.O;
        public GameObject freeCameraPrefab;
        /// <summary> Is the screen recording utilities free camera being shown/enabled </summary>
        public bool showFreeCamera;
        /// <summary>
        /// Created from the prefab on the first free-camera toggle and reused after that.
        /// </summary>
        public FreeCameraController freeCamera;

        private CinemachineVirtualCamera virtualCamera;
        /// <summary>
        /// Keeps its previous value when GetVirtualCamera finds no camera.
        /// </summary>
        private CinemachineFramingTransposer transposer;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component, not its GameObject.
                Destroy(this);
            }
        }

        private void Update()
        {
            if (activate)
            {
                if (Input.GetKeyDown(toggleUiKey))
                {
                    ToggleUi();
                }

                if (Input.GetKeyDown(zoomInKey))
                {
                    ZoomIn();
                }
                if (Input.GetKeyDown(zoomOutKey))
                {
                    ZoomOut();
                }

                if (Input.GetKeyDown(freeCameraKey))
                {
                    ToggleFreeCamera();
                }

                if (Input.GetKeyDown(toogleRoofsKey))
                {
                    ToogleRoofs();
                }
            }
        }

        /// <summary>
        /// Toggles the active status of Screen Recording Utilities
        /// </summary>
        /// <returns>A message to be shown in the quantum console</returns>
        [Command]
        private static string ToggleScreenRecordingUtilities()
        {
            QuantumConsole qc = QuantumConsole.Instance;
            Color success = Color.white;
            Color error = Color.red;
            if (qc != null)
            {
                QuantumTheme theme = qc.GetTheme();
                success = theme ? theme.SuccessColor : Color.white;
                error = theme ? theme.ErrorColor : Color.red;
            }
            
            if (instance == null)
            {
                return $"Screen Recording Utilities is not available.".ColorText(error);
            }

            bool status = !instance.activate;
            instance.activate = status;

            // Switching off brings the player camera back, so its zoom is the one restored.
            if (!status && instance.showFreeCamera)
            {
                instance.ToggleFreeCamera();
            }

            // Called after the free camera may have been turned off, so the player camera's
            // transposer is the one saved or restored.
            instance.GetVirtualCamera();
            if (instance.transposer != null)
            {
                if (status)
                {
                    // Both distances are saved, so switching off gives back the gap between them.
                    instance.defaultZoom = instance.transposer.m_MinimumDistance;
                    instance.defaultMaxZoom = instance.transposer.m_MaximumDistance;
                }
                else
                {
                    instance.transposer.m_MinimumDistance = instance.defaultZoom;
                    instance.transposer.m_MaximumDistance = instance.defaultMaxZoom;
                }
            }

            // This only unhides the UI; activating never hides it.
            if (instance.hideUi && !status)
            {
                instance.ToggleUi();
            }
            
            string statusString = status ? "activated" : "deactivated";
            return $"Screen Recording Utilities has been {statusString}".ColorText(success);
        }

        private void ToggleUi()
        {
            hideUi = !hideUi;
            if (!hideUi)
            {
                CursorController.instance.ShowCursor();
                TooltipController.instance.EnableTooltips();

                if (UiManager.instance != null)
                {
                    // Set all UI elements to be active
                    foreach (Canvas canvas in UiManager.instance.uiCanvas)
                    {
                        canvas.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                CursorController.instance.HideCursor();
                TooltipController.instance.DisableTooltips();

                if (UiManager.instance != null)
                {
                    // Set all UI elements to be inactive
                    foreach (Canvas canvas in UiManager.instance.uiCanvas)
                    {
                        canvas.gameObject.SetActive(false);
                    }
                }
            }
        }

        private void GetVirtualCamera()
        {
            if (showFreeCamera)
            {
                // If no free camera exists yet, this yields null and the earlier transposer is
                // left in place.
                virtualCamera = freeCamera?.virtualCamera;
            }
            else
            {
                virtualCamera = GameController.instance.playerController.objCameraVirtual?.GetComponent<CinemachineVirtualCamera>();
            }

            if (virtualCamera == null)
            {
                return;
            }

            transposer = virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        }

        private void ZoomIn()
        {
            GetVirtualCamera();

            // Example: with minZoom 25 and a step of 1, a distance of 26 may drop to 25, but at 25
            // the next step would give 24 < 25, so nothing changes. Both distances shift together,
            // so their gap is kept.
            if (transposer.m_MinimumDistance - zoomIncrement < minZoom)
            {
                return;
            }

            transposer.m_MinimumDistance -= zoomIncrement;
            transposer.m_MaximumDistance -= zoomIncrement;
        }

        private void ZoomOut()
        {
            GetVirtualCamera();

            // Example: with maxZoom 100 and a step of 1, a distance of 99 may rise to 100, but at
            // 100 the next step would give 101 > 100, so nothing changes.
            if (transposer.m_MinimumDistance + zoomIncrement > maxZoom)
            {
                return;
            }

            transposer.m_MinimumDistance += zoomIncrement;
            transposer.m_MaximumDistance += zoomIncrement;
        }

        private void ToggleFreeCamera()
        {
            if (!showFreeCamera)
            {
                if (freeCamera == null)
                {
                    GameObject obj = Instantiate(freeCameraPrefab);
                    freeCamera = obj.GetComponent<FreeCameraController>();
                }

                // If the prefab lacks the component, this logs and returns with showFreeCamera
                // still false, and the instantiated object stays in the scene.
                if (freeCamera == null)
                {
                    Debug.Log("Prefab " + freeCameraPrefab.name + " has no FreeCameraController component!", freeCameraPrefab);
                    return;
                }

                // This must run while showFreeCamera is still false, so it picks the player camera
                // that is about to be hidden.
                GetVirtualCamera();
                virtualCamera.gameObject.SetActive(false);

                freeCamera.Setup(virtualCamera);

                showFreeCamera = true;
            }
            else
            {
                // The flag is cleared before GetVirtualCamera, so it resolves the player camera to
                // re-enable.
                freeCamera.Disable();
                showFreeCamera = false;

                GetVirtualCamera();
                virtualCamera.gameObject.SetActive(true);
            }
        }

        private void ToogleRoofs()
        {
            // Raises the event by name; the roofs change only through whatever listens for it.
            GenericEvents.Trigger("Toogle Roofs");
        }
    }
}
