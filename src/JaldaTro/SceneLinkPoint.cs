using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// A scene's arrival point for one link: when a scene change arrives by that link, the player is
    /// placed here once the scene has started, so a point that a level moves in its Start counts.
    /// </summary>
    public class SceneLinkPoint : MonoBehaviour
    {
        public string sceneLink;
        bool arrived;

        void OnEnable()
        {
            TransitionEvents.OnSceneStart += SceneStart;
        }

        void OnDisable()
        {
            TransitionEvents.OnSceneStart -= SceneStart;
        }

        void SceneStart(string link)
        {
            arrived = link == sceneLink;
        }

        void Update()
        {
            if (arrived)
            {
                arrived = false;
                PlayerEvents.SetPlayerPosition(transform.position, transform.rotation);
            }
        }
    }
}
