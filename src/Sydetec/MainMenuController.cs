/*
 * Handles the main menu buttons. Start runs an opening transition. OnStartGame starts another
 * transition and sets inTransition, and Update then polls each frame. It loads startGameScene once
 * the transition controller reports no fading. OnWebsite opens websiteUrl, and OnQuit exits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Sydetec
{
    public class MainMenuController : MonoBehaviour
    {
        public TransitionController transitionController;
        /// <summary>
        /// Set only by OnStartGame; gates the scene load in Update.
        /// </summary>
        bool inTransition;
        public string startGameScene = "sandbox";
        public string websiteUrl = "http://gamestudio.example";
    

        void Start()
        {
            transitionController.Transition(1, false);
        }

        void Update()
        {
            if (inTransition)
            {
                Transition();
            }
        }

        void Transition()
        {
            if (transitionController.IsFading() == false)
            {
                SceneManager.LoadScene(startGameScene);
            }
        }

        public void OnStartGame()
        {
            Debug.Log("Starting Game");
            inTransition = true;
            transitionController.Transition(0.5f, true);
        }

        public void OnWebsite()
        {
            Debug.Log("Opening URL: " + websiteUrl);
            Application.OpenURL(websiteUrl);
        }

        public void OnQuit()
        {
            Debug.Log("Closing application...");
            Application.Quit();
        }
    }
}
