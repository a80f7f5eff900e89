using JaldaTro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a full-screen curtain and changes scene when TransitionEvents.OnChangeScene asks for it.
/// It sits in the global namespace so Sydetec's MainMenuController uses it too. TransitionEvents
/// FadeIn is raised as the curtain comes in (the scene goes dark), FadeOut as it goes away. The
/// curtain must be a child object: it is switched off while fully clear so it catches no clicks.
/// </summary>
public class TransitionController : MonoBehaviour
{
    public CanvasGroup curtain;

    // The scene change under way; whichever controller is enabled when the scene has loaded
    // finishes it.
    private static SceneChangeData arriving;
    private static float arrivingTime;

    private SceneChangeData leaving;
    private float leavingTime;
    private bool fading;
    private float fadeTime;
    private float fadeTimer;
    private float startAlpha;
    private float targetAlpha;

    void OnEnable()
    {
        TransitionEvents.OnChangeScene += ChangeScene;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        TransitionEvents.OnChangeScene -= ChangeScene;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Fades the curtain from where it is to black (fadeOut) or to clear over time seconds of
    /// unscaled time, so a paused game still fades.
    /// </summary>
    public void Transition(float time, bool fadeOut)
    {
        startAlpha = curtain.alpha;
        targetAlpha = fadeOut ? 1 : 0;
        fadeTime = time;
        fadeTimer = 0;
        fading = true;
        curtain.gameObject.SetActive(true);
        if (fadeOut)
            TransitionEvents.FadeIn(time);
        else
            TransitionEvents.FadeOut(time);
    }

    public bool IsFading()
    {
        return fading;
    }

    /// <summary>
    /// A request made while another change is fading out is ignored, so the scene loads once.
    /// </summary>
    void ChangeScene(SceneChangeData sceneChangeData, float time)
    {
        if (leaving != null)
            return;
        leaving = sceneChangeData;
        leavingTime = time;
        Transition(time, true);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (arriving == null)
            return;
        string sceneLink = arriving.sceneLink;
        arriving = null;
        curtain.alpha = 1;
        Transition(arrivingTime, false);
        TransitionEvents.SceneStart(sceneLink);
    }

    void Update()
    {
        if (!fading)
            return;
        fadeTimer += Time.unscaledDeltaTime;
        curtain.alpha = fadeTime > 0 ? Mathf.Lerp(startAlpha, targetAlpha, fadeTimer / fadeTime) : targetAlpha;
        if (fadeTimer < fadeTime)
            return;

        fading = false;
        if (targetAlpha == 0)
        {
            curtain.gameObject.SetActive(false);
            TransitionEvents.TransitionFinish();
        }
        else if (leaving != null)
        {
            // The scene is saved while the screen is black, right before it is left.
            arriving = leaving;
            arrivingTime = leavingTime;
            leaving = null;
            if (DataManager.instance != null)
                DataManager.instance.SerializeScene();
            SceneManager.LoadScene(arriving.sceneName);
        }
    }
}
