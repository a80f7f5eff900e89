using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Sydetec
{
    /// <summary>
    /// Singleton of the "game" scene, kept across scene loads: holds the player and every manager,
    /// the highlight colours, scene transitions and pause.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static GameManager gameManager;

        /// <summary>
        /// Null while no GameManager exists, so SceneController can load the game scene.
        /// </summary>
        public static GameManager instance
        {
            get
            {
                // Looked up once; a destroyed GameManager then still compares equal to null.
                if ((object)gameManager == null)
                {
                    gameManager = FindObjectOfType<GameManager>();
                }
                return gameManager;
            }
        }

        public CharacterController playerCharacter;
        public PlayerController playerController;
        public UiManager uiManager;
        public QuestSystem questSystem;
        public DataManager dataManager;
        public ItemLibrary itemLibrary;
        public FactionManager factionManager;
        public ActivityMessageController activityMessageController;
        public StoryController storyController;
        public VehicleManager vehicleManager;
        public TransitionController transitionController;
        public GameObject soundTringerPrefab;
        public Color friendColor;
        public Color enemyColor;
        public Color objectColor;
        public Color clueColor;

        /// <summary>
        /// Index into the next scene's SceneController.sceneLinks; -1 keeps the player where it is.
        /// </summary>
        public int nextSceneLink = -1;
        public bool isPaused;
        private string currentSceneName;

        void Awake()
        {
            // A second game scene brings a second GameManager, which removes itself.
            if (gameManager && gameManager != this)
            {
                Destroy(gameObject);
                return;
            }
            gameManager = this;
            DontDestroyOnLoad(gameObject);
            currentSceneName = SceneManager.GetActiveScene().name;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        /// <summary>
        /// The name changes only when a level replaces the old one, so objects destroyed by the
        /// unload still save under their own scene and the additive game scene never counts.
        /// </summary>
        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                currentSceneName = scene.name;
            }
        }

        /// <summary>
        /// The level scene, the key of saved character and item data.
        /// </summary>
        public string GetCurrentSceneName()
        {
            return currentSceneName;
        }

        /// <summary>
        /// Fades out for fadeOutTime seconds, then loads the scene; its SceneController puts the
        /// player at sceneLink.
        /// </summary>
        public void TransitionScene(string sceneName, int sceneLink, float fadeOutTime)
        {
            nextSceneLink = sceneLink;
            StartCoroutine(LoadSceneAfterFade(sceneName, fadeOutTime));
        }

        private IEnumerator LoadSceneAfterFade(string sceneName, float fadeOutTime)
        {
            if (transitionController != null)
            {
                transitionController.Transition(fadeOutTime, true);
            }
            yield return new WaitForSeconds(fadeOutTime);
            SceneManager.LoadScene(sceneName);
            if (transitionController != null)
            {
                transitionController.Transition(fadeOutTime, false);
            }
        }

        /// <summary>
        /// Toggles: pausing stops game time and shows the in-game menu, the next call resumes.
        /// </summary>
        public void PauseGame()
        {
            isPaused = !isPaused;
            if (isPaused)
            {
                Time.timeScale = 0f;
                uiManager.ShowInGameMenu();
            }
            else
            {
                Time.timeScale = 1f;
                uiManager.HideMenus();
            }
        }
    }
}
