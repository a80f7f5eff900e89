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

    /// An animator controller as the editor holds it: its clips, each with what plays it.
    public static RuntimeAnimatorController Controller(params AnimationClip[] clips)
        => new RuntimeAnimatorController { animationClips = clips };

    /// A clip played by a trigger or a bool turning true (looping: while the float is above zero), its length in
    /// seconds and its events as pairs of time and function name.
    public static AnimationClip Clip(string parameter, float length, bool loop, params (float time, string function)[] events)
        => new AnimationClip { parameter = parameter, length = length, isLooping = loop, events = System.Array.ConvertAll(events, e => new AnimationEvent { time = e.time, functionName = e.function }) };
}
