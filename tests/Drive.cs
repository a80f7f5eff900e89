using System.Linq;
using JaldaTro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using CharacterController = JaldaTro.CharacterController;

namespace Game.Tests
{
    /// The driving helpers the job tests share: scene loads, input through the engine loop and the example's input
    /// lines. The test files take them in with `using static Game.Tests.Drive;`.
    static class Drive
    {
        /// One frame.
        public const float F = 1f / 60f;

        public static CharacterController Hero => JaldaTroLevel.Hero;

        /// A fresh engine loop with the example's scenes, the scene loaded and the given number of frames run.
        public static void Load(string scene, int frames = 2)
        {
            EngineLoop.Reset();
            Scenes.Register();
            SceneManager.LoadScene(scene);
            for (int i = 0; i < frames; i++)
                EngineLoop.Step(F);
        }

        /// A Sydetec scene loaded with one frame run; its game manager.
        public static Sydetec.GameManager Start(string scene = "sandbox")
        {
            Load(scene, frames: 1);
            return Sydetec.GameManager.instance;
        }

        /// Runs the example's input lines as its Program does: a frame after each line that ran none itself.
        public static void Type(params string[] lines)
        {
            foreach (string line in lines)
                if (!Program.Execute(line))
                    EngineLoop.Step(F);
        }

        /// The button down for one frame, then up for one.
        public static void Press(string button)
        {
            Input.SetButton(button, true);
            EngineLoop.Step(F);
            Input.SetButton(button, false);
            EngineLoop.Step(F);
        }

        /// The button down for the given time, then up for one frame.
        public static void Hold(string button, float seconds)
        {
            Input.SetButton(button, true);
            EngineLoop.Run(seconds);
            Input.SetButton(button, false);
            EngineLoop.Step(F);
        }

        /// The mouse kept over a world position for the given time, as a player keeps it there while the camera leads.
        public static void Mouse(Vector3 world, float wait = 0.5f) => Pointer(() => Camera.main.WorldToScreenPoint(world), wait);

        /// The mouse kept on a screen point that may move (a window following the world) for the given time, a frame at least.
        public static void Pointer(System.Func<Vector3> screen, float wait)
        {
            for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(wait / F)); i++)
            {
                Input.SetMousePosition(screen());
                EngineLoop.Step(F);
            }
        }

        /// The left mouse button down for one frame, then the given time run (none for 0).
        public static void Click(float wait = 0.4f)
        {
            Input.SetMouseButton(0, true);
            EngineLoop.Step(F);
            Input.SetMouseButton(0, false);
            EngineLoop.Run(wait);
        }

        /// The mouse over a world position for 0.4 s, then a click and 0.4 s run.
        public static void Click(Vector3 world)
        {
            Mouse(world, 0.4f);
            Click(0.4f);
        }

        public static string[] Texts() => Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.text).ToArray();

        public static int Statistic(string title) => Statistics.GetData(title).GetInteger();

        /// The component of type T, active or not, on the object of the given name.
        public static T Get<T>(string name) where T : Component => Object.FindObjectsOfType<T>(true).First(c => c.gameObject.name == name);
    }
}
