// The Sydetec main menu scene "sydetec-menu": a black curtain that fades away, and the Start Game, Website and Quit
// buttons wired to MainMenuController (Start Game fades out, then loads the "sandbox" level).
using Sydetec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SydetecParts;

public static class SydetecMainMenu
{
    public static void Build()
    {
        GameObject root = new GameObject("MainMenu", typeof(RectTransform));
        RectTransform rootRect = (RectTransform)root.transform;
        rootRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rootRect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        root.AddComponent<Canvas>();
        root.AddComponent<GraphicRaycaster>();
        Ui(root.transform, "EventSystem", 0f, 0f, 0f, 0f).AddComponent<EventSystem>();
        MainMenuController menu = root.AddComponent<MainMenuController>();
        Label(root.transform, "Title", 960f, 800f, 600f, 80f, "Sydetec");
        UiButton(root.transform, "StartGame", 960f, 600f, 300f, 60f, "Start Game", menu.OnStartGame);
        UiButton(root.transform, "Website", 960f, 520f, 300f, 60f, "Website", menu.OnWebsite);
        UiButton(root.transform, "Quit", 960f, 440f, 300f, 60f, "Quit", menu.OnQuit);

        menu.transitionController = Ui(root.transform, "Transition", 960f, 540f, 0f, 0f).AddComponent<TransitionController>();
        GameObject curtain = Ui(menu.transitionController.transform, "Curtain", 960f, 540f, Screen.width, Screen.height);
        Img(curtain, true);
        menu.transitionController.curtain = curtain.AddComponent<CanvasGroup>();
        menu.transitionController.curtain.alpha = 1f;
    }
}
