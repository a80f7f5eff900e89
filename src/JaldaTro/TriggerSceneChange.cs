/*
 * Starts a scene change with a fade when the player enters this trigger, then stays disarmed until
 * one second has passed.
 */
using UnityEngine;

namespace JaldaTro
{
    public class TriggerSceneChange : MonoBehaviour
    {
        public SceneChangeData goToScene;
        public float fadeOutTime = 0.7f;
        float counter;
        public bool isAvailable;
        float timer = 1;


        void Update()
        {
            // isAvailable starts false unless set in the inspector, so the trigger first arms
            // after timer seconds, one second after the scene loads, and again one second after
            // each use.
            if (!isAvailable)
            {
                counter += Time.deltaTime;
                if (counter > timer)
                {
                    isAvailable = true;
                    counter = 0;
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.transform.root.GetComponentInChildren<PlayerController>() != null && isAvailable == true)
            {
                TransitionEvents.ChangeScene(goToScene, fadeOutTime);
                isAvailable = false;
            }
        }


    }
}
