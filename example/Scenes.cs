// The scene builders of the start: each builds what that scene would hold in the editor. Later issues add theirs.
using QFSW.QC;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// The scene loaded when no scene is named on the command line.
    public static string First = "empty";

    public static void Register()
    {
        SceneManager.RegisterScene("empty", () => new GameObject("Quantum Console").AddComponent<QuantumConsole>());
        SceneManager.RegisterScene("game", SydetecGame.Build);
        SceneManager.RegisterScene("sandbox", SydetecSandbox.Build);
        SceneManager.RegisterScene(JaldaTroLevel.Name, JaldaTroLevel.Build);
        SceneManager.RegisterScene(JaldaTroLevel.ZombieScene, JaldaTroLevel.BuildZombie);
        SceneManager.RegisterScene(JaldaTroLevel.NpcScene, JaldaTroLevel.BuildNpcs);
        SceneManager.RegisterScene(JaldaTroLevel.TownName, JaldaTroLevel.BuildTown);
        SceneManager.RegisterScene("downtown", SydetecDowntown.Build);
        SceneManager.RegisterScene("sydetec-menu", SydetecMainMenu.Build);
        JaldaTroLevel.RegisterArenaScenes();
    }
}
