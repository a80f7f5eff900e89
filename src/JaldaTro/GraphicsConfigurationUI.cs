/*
 * Connects graphics settings controls to Unity's quality, resolution and fullscreen settings, and
 * saves choices in PlayerPrefs. Start fills the controls from the current state. The resolution
 * list comes from a refresh-rate filtered copy of Screen.resolutions. Listeners added in OnEnable
 * apply and save each change. LoadConfig runs automatically at load and reapplies the saved
 * fullscreen and quality values. It does not touch resolution.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JaldaTro
{
    public class GraphicsConfigurationUI : MonoBehaviour
    {
        public TMP_Dropdown graphicsQualityDropdown;
        public TMP_Dropdown resolutionDropdown;
        public Toggle fullscreenToggle;

        void Start()
        {
            // Start runs after OnEnable, so these assignments can fire the listeners, and a
            // changed value is reapplied and written to PlayerPrefs. The quality level index is
            // used directly as the dropdown index, so the options must follow quality level order.
            graphicsQualityDropdown.value = QualitySettings.GetQualityLevel();
            fullscreenToggle.isOn = Screen.fullScreen;
            SetResolutionDropdown();
        }

        void OnEnable()
        {
            //Add Value Change Listeners
            graphicsQualityDropdown.onValueChanged.AddListener(OnGraphicsQualityChange);
            resolutionDropdown.onValueChanged.AddListener(OnResolutionChange);
            fullscreenToggle.onValueChanged.AddListener(OnFullscreenChange);
        }

        void OnDisable()
        {
            //Remove Value Change Listeners
            graphicsQualityDropdown.onValueChanged.RemoveListener(OnGraphicsQualityChange);
            resolutionDropdown.onValueChanged.RemoveListener(OnResolutionChange);
            fullscreenToggle.onValueChanged.RemoveListener(OnFullscreenChange);
        }

        #region Graphics Quality Section
        void OnGraphicsQualityChange(int value)
        {
            // The dropdown index goes straight to SetQualityLevel and is saved under
            // GraphicsQualityLevel, which LoadConfig reads back.
            QualitySettings.SetQualityLevel(value);
            PlayerPrefs.SetInt("GraphicsQualityLevel", value);
        }
        #endregion

        #region Resolution Section
        void SetResolutionDropdown()
        {
            // Options are matched by Resolution.ToString text. With nothing saved, the current
            // resolution's text is the default, and if no option matches, the dropdown value is
            // left as it was.
            string savedResolution = PlayerPrefs.GetString("GraphicsResolution", Screen.currentResolution.ToString());
            resolutionDropdown.options.Clear();

            // This must use the same filter as OnResolutionChange, because that method maps
            // dropdown indices back through FilteredResolutions.
            Resolution[] resolutions = FilteredResolutions();

            for (int i = 0; i < resolutions.Length; i++)
            {
                TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData(resolutions[i].ToString());
                resolutionDropdown.options.Add(option);

                if (savedResolution == resolutions[i].ToString())
                {
                    resolutionDropdown.value = i;
                }
            }
        }

        void OnResolutionChange(int value)
        {
            // The list is rebuilt here, so the index lines up only while Screen.resolutions is
            // unchanged since the dropdown was filled.
            Resolution newResolution = FilteredResolutions()[value];

            //Apply the new resolution if it's different from the current
            if (Screen.currentResolution.ToString() != newResolution.ToString())
            {
                // The current fullscreen state is kept and saved alongside the resolution, so both
                // keys describe the same state.
                Screen.SetResolution(newResolution.width, newResolution.height, Screen.fullScreen, newResolution.refreshRate);

                PlayerPrefs.SetString("GraphicsResolution", newResolution.ToString());
                PlayerPrefs.SetInt("Fullscreen", Screen.fullScreen ? 1 : 0);

                print("Changing resolution to " + newResolution.ToString());
            }
            else
            {
                print("Current resolution is already set to " + newResolution.ToString());
            }
        }

        /// <summary>
        /// Drops entries whose refreshRate is 59, 50, 30, 29, 25, 24 or 23. For example, 1920x1080
        /// at 60 and at 59 leaves only the 60 entry, while entries at 60 and 144 both remain.
        /// </summary>
        private Resolution[] FilteredResolutions()
        {
            Resolution[] resolutions = Screen.resolutions;
            List<Resolution> filteredResolutions = new List<Resolution>();
            for (int i = 0; i < resolutions.Length; i++)
            {
                //Eliminates certain weird refresh rates
                if (resolutions[i].refreshRate != 59 && resolutions[i].refreshRate != 50 && resolutions[i].refreshRate != 30 && resolutions[i].refreshRate != 29 && resolutions[i].refreshRate != 25 && resolutions[i].refreshRate != 24 && resolutions[i].refreshRate != 23)
                {
                    filteredResolutions.Add(resolutions[i]);
                }
            }
            return filteredResolutions.ToArray();
        }
        #endregion

        #region Fullscreen Section
        void OnFullscreenChange(bool value)
        {
            Screen.fullScreen = value;
            // Saved under Fullscreen, the same key that OnResolutionChange writes and LoadConfig
            // reads.
            PlayerPrefs.SetInt("Fullscreen", value ? 1 : 0);
        }
        #endregion

        //Check for the graphics setings and apply them if they are different from the current ones
        [RuntimeInitializeOnLoadMethod]
        static void LoadConfig()
        {
            //Set Current Screen properties to the loaded ones
            bool fs = PlayerPrefs.GetInt("Fullscreen", Screen.fullScreen ? 1 : 0) == 1;
            // Each default is the current state, so with nothing saved both comparisons are equal
            // and nothing changes.
            if (Screen.fullScreen != fs)
            {
                Screen.fullScreen = fs;
            }

            //Set Screen quality properties
            int graphicsQuality = PlayerPrefs.GetInt("GraphicsQualityLevel", QualitySettings.GetQualityLevel());
            if (QualitySettings.GetQualityLevel() != graphicsQuality)
            {
                QualitySettings.SetQualityLevel(graphicsQuality);
            }
        }
    }
}
