/*
 * Sends the player to another scene when they enter this trigger, but only once the trigger has
 * existed for more than a second. Update adds up elapsed time until it passes the one-second
 * timer, then sets isAvailable for good. After that, OnTriggerEnter asks GameManager to change
 * scene using the target scene data and fadeOutTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;


namespace Sydetec
{
    public class TriggerSceneTransition : MonoBehaviour
    {
        public SceneTransitionData goToScene;
        public float fadeOutTime = 0.5f;
        private float timer = 1f;
        private float counter;
        private bool isAvailable;

        void Update()
        {
            if (!isAvailable)
            {
                counter += Time.deltaTime;
                if (counter > timer)
                {
                    isAvailable = true;
                    counter = 0;
                }
                return;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Character" && isAvailable)
            {
                if (other.gameObject.GetComponent<PlayerController>() != null)
                {
                    GameManager.instance.TransitionScene(goToScene.sceneName, goToScene.sceneLink, fadeOutTime);
                }
            }
        }
    }
}
