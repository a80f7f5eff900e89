/*
 * A menu item that closes the menu panel named by menuControllerName through MenuEvents, then
 * requests a change to loadSceneName through TransitionEvents, passing 0.7.
 */
using System;

namespace JaldaTro
{
    [Serializable]
    public class ChangeSceneMenuItem : IMenuItem
    {
        public string name;
        public string loadSceneName;
        public string menuControllerName;

        public void Execute()
        {
            MenuEvents.ClosePanel(menuControllerName);
            TransitionEvents.ChangeScene(new SceneChangeData { sceneName = loadSceneName }, 0.7f);
        }

        public string GetName() 
        { 
            return name;
        }
    }
}
