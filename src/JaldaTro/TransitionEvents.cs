/*
 * Static event hub for scene transitions. Each method raises its matching event only when it has
 * subscribers and passes its arguments straight through; with no subscribers, it does nothing.
 * Location names travel as a request and reply: GetLocationName raises an argument-free request,
 * and the answer arrives later through SendLocationName and OnLocationName rather than as a return
 * value.
 */
using System;

namespace JaldaTro
{
    public class TransitionEvents
    {
        public static event Action<float> OnFadeIn;
        public static event Action<float> OnFadeOut;
        public static event Action<SceneChangeData, float> OnChangeScene;
        public static event Action OnTransitionFinish;
        public static event Action<string> OnSceneStart;
        public static event Action OnGetLocationName;
        public static event Action<string> OnLocationName;

        /// <summary>
        /// The null check keeps calls without subscribers from throwing a NullReferenceException;
        /// the same pattern is used in every method below.
        /// </summary>
        public static void FadeIn (float time)
        {
            if (OnFadeIn != null)
                OnFadeIn(time);
        }

        public static void FadeOut (float time)
        {
            if (OnFadeOut != null)
                OnFadeOut(time);
        }

        public static void ChangeScene (SceneChangeData sceneChangeData, float time)
        {
            if (OnChangeScene != null)
                OnChangeScene(sceneChangeData, time);
        }

        public static void TransitionFinish ()
        {
            if (OnTransitionFinish != null)
                OnTransitionFinish();
        }

        /// <summary>
        /// The string is passed to subscribers unchanged.
        /// </summary>
        public static void SceneStart (string link)
        {
            if (OnSceneStart != null)
                OnSceneStart(link);
        }

        public static void GetLocationName ()
        {
            if (OnGetLocationName != null)
                OnGetLocationName();
        }

        public static void SendLocationName (string locationName)
        {
            if (OnLocationName != null)
                OnLocationName(locationName);
        }
    }
}
