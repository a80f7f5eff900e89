// Stand-in for UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode. Scenes are builders registered by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal readonly string name;
        internal readonly int handle = ++s_NextHandle;

        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data != null ? m_Data.name : null;
        public int handle => m_Data != null ? m_Data.handle : 0;

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = m_Data;
            return EngineLoop.SceneObjects(true).FindAll(go => go.transform.m_Parent == null && go.m_Scene == d).ToArray();
        }

        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        struct Pending
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        static readonly List<KeyValuePair<string, Action>> s_Builders = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static SceneData s_Active;
        static SceneData s_Building;
        static bool s_RanInitializers;
        internal static readonly SceneData s_DontDestroy = new SceneData("DontDestroyOnLoad");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        static SceneManager() { Reset(); }

        /// Host side: the builder runs when the scene is loaded.
        public static void RegisterScene(string name, Action build)
        {
            int i = s_Builders.FindIndex(b => b.Key == name);
            if (i >= 0)
                s_Builders[i] = new KeyValuePair<string, Action>(name, build);
            else
                s_Builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static SceneData SceneForNew => s_Building ?? s_Active;

        public static Scene GetActiveScene() => new Scene(s_Active);

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        /// The scene is built at the start of the next EngineLoop.Step.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (s_Builders.FindIndex(b => b.Key == sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new Pending { name = sceneName, mode = mode, op = op });
            return op;
        }

        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                // Takes the first queued load whose allowSceneActivation is true, so a load held
                // back with allowSceneActivation false does not stop loads queued after it; in
                // Unity a held operation blocks the ones queued behind it.
                int i = s_Pending.FindIndex(p => p.op.allowSceneActivation);
                if (i < 0)
                    return;
                Pending p = s_Pending[i];
                s_Pending.RemoveAt(i);
                Load(p.name, p.mode);
                p.op.Complete();
            }
        }

        static void Unload(SceneData scene)
        {
            foreach (GameObject go in new Scene(scene).GetRootGameObjects())
                EngineLoop.DestroyNow(go);
            s_Loaded.Remove(scene);
            if (s_Active == scene)
                s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : new SceneData("");
            sceneUnloaded?.Invoke(new Scene(scene));
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in s_Loaded.ToArray())
                    Unload(s);
                foreach (GameObject go in EngineLoop.SceneObjects(true))
                    if (go.transform.m_Parent == null && go.m_Scene != s_DontDestroy)
                        EngineLoop.DestroyNow(go);
            }
            int index = s_Builders.FindIndex(b => b.Key == name);
            SceneData scene = new SceneData(name);
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single)
                s_Active = scene;
            int first = EngineLoop.s_Objects.Count, firstComponent = EngineLoop.s_Components.Count;
            s_Building = scene;
            EngineLoop.s_Deferring++;
            try
            {
                s_Builders[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EngineLoop.s_Deferring--;
                s_Building = null;
            }
            // Like a scene file: every object gets Awake/OnEnable once the whole scene exists.
            foreach (GameObject go in EngineLoop.s_Objects.GetRange(first, EngineLoop.s_Objects.Count - first))
                if (!go.m_Destroyed && EngineLoop.IsLive(go) && go.activeInHierarchy)
                    EngineLoop.Activate(new List<GameObject> { go });
            // So does each component the scene brings to an object that was already there.
            foreach (Component c in EngineLoop.s_Components.GetRange(firstComponent, EngineLoop.s_Components.Count - firstComponent))
                if (!c.m_Destroyed && EngineLoop.IsLive(c.m_GameObject) && c.m_GameObject.activeInHierarchy)
                    EngineLoop.ActivateComponent(c);
            sceneLoaded?.Invoke(new Scene(scene), mode);
            if (!s_RanInitializers)
            {
                s_RanInitializers = true;
                EngineLoop.RunInitializers();
            }
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = new SceneData("");
            s_Loaded.Add(s_Active);
            s_Building = null;
            s_RanInitializers = false;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
