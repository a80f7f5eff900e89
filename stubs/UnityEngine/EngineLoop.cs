// Stand-in for UnityEngine: the player loop (host side, not Unity's API): frames, messages found by reflection,
// activation, destruction, coroutines, Instantiate's deep clone, the serializer's defaults and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static int s_Deferring;
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<Type> s_CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject), typeof(GameObject), typeof(object) };
        static float s_FixedAccumulator;
        static bool s_EndOfFrame;

        static partial void PhysicsStep(float fixedDt);
        static partial void UiStep();
        static partial void ResetExtras();

        /// Advances one frame: scene load, Start, FixedUpdate + physics, UI, Update, coroutines, LateUpdate, end of frame.
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // deltaTime is dt times timeScale with no upper bound, whereas Unity clamps it to
            // Time.maximumDeltaTime; the fixed-step loop below therefore runs as many steps as the
            // accumulated time holds, e.g. dt 0.1 with fixedDeltaTime 0.02 gives five FixedUpdate
            // and physics steps in one frame.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            SceneManager.ProcessPending();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1E-06f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                // Time.time keeps the frame's value during FixedUpdate here; in Unity it reads as
                // Time.fixedTime inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate", true);
                PhysicsStep(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            // Canvases and layout groups update here, before Update, so layout changes made in
            // Update or LateUpdate are arranged only in the next frame; Unity rebuilds canvases
            // after LateUpdate, just before rendering.
            UiStep();
            Broadcast("Update", true);
            RunCoroutines();
            Broadcast("LateUpdate", true);
            s_EndOfFrame = true;
            RunCoroutines();
            s_EndOfFrame = false;
            ProcessDestroys();
            Input.EndFrame();
        }

        /// Runs frames of dt for the given span of time.
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1E-04);
            for (int i = 0; i < frames; i++)
                Step(dt);
        }

        /// Destroys every object in the scenes and resets time, input, PlayerPrefs, Random and scenes; prefabs stay.
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects(true))
                if (go.transform.m_Parent == null)
                    DestroyNow(go);
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_FixedAccumulator = 0f;
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Random.InitState(0);
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            Cursor.visible = true;
            ResetExtras();
        }

        // ---- objects ----

        internal static bool IsLive(GameObject go) => s_Deferring == 0 && !go.IsPrefab;

        internal static List<GameObject> SceneObjects(bool includeInactive) => s_Objects.FindAll(go => !go.m_Destroyed && !go.IsPrefab && (includeInactive || go.activeInHierarchy));

        internal static Object[] FindAll(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            if (type == typeof(GameObject))
                found.AddRange(SceneObjects(includeInactive));
            else
                foreach (Component c in s_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c) && !c.m_GameObject.IsPrefab && (includeInactive || c.m_GameObject.activeInHierarchy))
                        found.Add(c);
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            return c;
        }

        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            if (old.GetType() == type)
                return old;
            Transform t = (Transform)CreateComponent(type, go);
            go.m_Components.Remove(t);
            go.m_Components[0] = t;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (t.m_Parent != null)
                t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform c in t.m_Children)
                c.m_Parent = t;
            old.m_Destroyed = true;
            FillSerialized(t, 0);
            return t;
        }

        internal static List<GameObject> CollectActive(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            CollectActive(go, list);
            return list;
        }

        static void CollectActive(GameObject go, List<GameObject> list)
        {
            if (!go.m_ActiveSelf)
                return;
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
                CollectActive(child.gameObject, list);
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        /// Awake (once) then OnEnable for each component of objects that became active.
        internal static void Activate(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                    if (go.activeInHierarchy)
                        ActivateComponent(c);
        }

        internal static void ActivateComponent(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (!c.m_Destroyed && !c.m_EnabledSent && IsEnabled(c) && c.m_GameObject.activeInHierarchy)
            {
                c.m_EnabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(List<GameObject> objects)
        {
            HashSet<GameObject> set = new HashSet<GameObject>(objects);
            StopCoroutines(co => set.Contains(co.m_Owner.m_GameObject));
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                    Disable(c);
        }

        static void Disable(Component c)
        {
            if (!c.m_EnabledSent)
                return;
            c.m_EnabledSent = false;
            Send(c, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || !IsLive(b.m_GameObject) || !b.m_GameObject.activeInHierarchy)
                return;
            if (b.enabled)
                ActivateComponent(b);
            else
                Disable(b);
        }

        // ---- destruction ----

        internal static void DestroyLater(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
                s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.time + 1E-05f);
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time + 1E-05f);
            foreach (KeyValuePair<Object, float> p in due)
                DestroyNow(p.Key);
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        /// OnDisable then OnDestroy for the object (and, for a GameObject, its whole hierarchy), then it equals null.
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
                return;
            if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                CollectAll(go, all);
                HashSet<GameObject> set = new HashSet<GameObject>(all);
                StopCoroutines(co => set.Contains(co.m_Owner.m_GameObject));
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        Disable(c);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c.m_Awoken)
                            Send(c, "OnDestroy");
                        c.m_Destroyed = true;
                    }
                    g.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null)
                    go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                    StopCoroutines(co => co.m_Owner == mb);
                Disable(c);
                if (c.m_Awoken)
                    Send(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                Send(obj, "OnDisable");
                Send(obj, "OnDestroy");
                obj.m_Destroyed = true;
            }
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children)
                CollectAll(child.gameObject, list);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name + argCount), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Fields))
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition)
                    {
                        m = mi;
                        break;
                    }
            s_Methods[(type, name + argCount)] = m;
            return m;
        }

        /// Calls the parameterless message if the object declares it (private too); an IEnumerator result runs as a coroutine.
        internal static bool Send(Object target, string message) => Invoke(target, FindMethod(target.GetType(), message, 0), null);

        internal static bool SendWithArg(Component target, string message, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), message, 1);
            if (m != null && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                return Invoke(target, m, new[] { arg });
            return Invoke(target, FindMethod(target.GetType(), message, 0), null);
        }

        static bool Invoke(Object target, MethodInfo m, object[] args)
        {
            if (m == null)
                return false;
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator routine && target is MonoBehaviour mb && mb.m_GameObject.activeInHierarchy)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Broadcast(string message, bool startedOnly = false)
        {
            foreach (Component c in s_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed && (c.m_Started || !startedOnly) && IsEnabled(c) && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsPrefab)
                    Send(c, message);
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in s_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Started && !c.m_Destroyed && IsEnabled(c) && c.m_GameObject.activeInHierarchy && !c.m_GameObject.IsPrefab)
                    {
                        c.m_Started = true;
                        any = true;
                        Send(c, "Start");
                    }
                }
            }
        }

        internal static void RunInitializers()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string n = a.GetName().Name;
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib")
                    continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                            m.Invoke(null, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
                if (match(co))
                    co.m_Done = true;
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.m_Stack.Clear();
                }
                if (co.m_Done)
                    return;
                if (!more)
                {
                    if (co.m_Stack.Count > 0)
                        co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_ResumeFrame = y is WaitForEndOfFrame && !s_EndOfFrame ? Time.frameCount : Time.frameCount + 1;
                if (y is WaitForSeconds w)
                    co.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_Done || Time.frameCount < co.m_ResumeFrame || (co.m_Wait is WaitForEndOfFrame) != s_EndOfFrame)
                return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.time >= co.m_ResumeTime - 1E-05f;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (Ready(co))
                    Advance(co);
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- serializer ----

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object NewPlain(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// Unity's serializer defaults: each null public or [SerializeField] field of a [Serializable] class, List or array
        /// type gets a fresh empty instance, each null string "" (inside serializable classes too).
        internal static void FillSerialized(object obj, int depth)
        {
            for (Type t = obj.GetType(); !s_CoreTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeReference), false))
                        continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(obj);
                    if (v == null)
                    {
                        if (ft == typeof(string))
                            v = "";
                        else if (ft.IsArray && ft.GetArrayRank() == 1)
                            v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (IsList(ft) || IsSerializableClass(ft))
                            v = NewPlain(ft);
                        if (v != null)
                            f.SetValue(obj, v);
                    }
                    // Recursion stops after seven nested levels (calls at depth 0 through 7);
                    // Unity's serializer goes down to ten.
                    if (v != null && depth < 7 && IsSerializableClass(v.GetType()))
                        FillSerialized(v, depth + 1);
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                // Copies every instance field, including private, [NonSerialized] and delegate
                // fields; Unity's clone of a ScriptableObject gets only the fields its serializer
                // keeps.
                CopyFields(so, copy, null, false);
                copy.name = so.name + "(Clone)";
                Send(copy, "Awake");
                Send(copy, "OnEnable");
                return copy;
            }
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component c)
                {
                    // Every field of each cloned component is copied, including private fields
                    // without [SerializeField] and [NonSerialized] ones (only top-level delegate
                    // fields are skipped); Unity's Instantiate copies just serialized fields and
                    // leaves the rest as the new instance's constructor set them.
                    CopyFields(c, kv.Value, map, true);
                    if (c is Behaviour b)
                        ((Behaviour)kv.Value).SetEnabledRaw(b.enabled);
                    FillSerialized(kv.Value, 0);
                }
            }
            root.name = src.name + "(Clone)";
            Transform rt = root.transform, st = src.transform;
            Vector3 p = st.position;
            Quaternion r = st.rotation;
            root.m_IsPrefab = false;
            rt.SetParentRaw(parent);
            if (hasPose || parent == null || worldSpace)
            {
                rt.position = hasPose ? position : p;
                rt.rotation = hasPose ? rotation : r;
            }
            if (IsLive(root) && root.activeInHierarchy)
                Activate(CollectActive(root));
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            go.m_IsPrefab = true;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform t = go.transform, st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[src] = go;
            map[st] = t;
            for (int i = 1; i < src.m_Components.Count; i++)
                map[src.m_Components[i]] = CreateComponent(src.m_Components[i].GetType(), go);
            foreach (Transform child in st.m_Children)
            {
                GameObject c = CloneTree(child.gameObject, map);
                c.m_IsPrefab = false;
                c.transform.m_Parent = t;
                t.m_Children.Add(c.transform);
            }
            return go;
        }

        /// Copies every instance field below the engine's own classes; references into the clone are re-pointed.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool skipDelegates)
        {
            for (Type t = src.GetType(); !s_CoreTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!(skipDelegates && typeof(Delegate).IsAssignableFrom(f.FieldType)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map != null && map.TryGetValue(o, out Object m) ? m : o;
            // Delegates inside lists, arrays or [Serializable] classes are kept, with targets that
            // lie in the cloned tree re-pointed to their clones; Unity's serializer keeps no plain
            // delegates, so its clone has them null.
            if (v is Delegate d)
                return map == null ? d : Repoint(d, map);
            Type t = v.GetType();
            if (depth > 7)
                return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                    r.Add(CopyValue(x, map, depth + 1));
                return r;
            }
            if (IsSerializableClass(t))
            {
                object r = RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            // Any other reference type, such as a Dictionary, ends up shared by the original and
            // the clone; in Unity a field its serializer skips is not carried into the clone.
            return v;
        }

        static Delegate Repoint(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate x in d.GetInvocationList())
                result = Delegate.Combine(result, x.Target is Object o && map.TryGetValue(o, out Object m) ? Delegate.CreateDelegate(x.GetType(), m, x.Method) : x);
            return result;
        }
    }

    /// Host side: prefabs are GameObjects kept outside every scene (no messages, not found by Find*).
    public static class Prefab
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static GameObject Create(string name)
        {
            GameObject go = new GameObject(name);
            go.m_IsPrefab = true;
            s_Prefabs[name] = go;
            return go;
        }

        public static GameObject CreateChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static GameObject Get(string name) => s_Prefabs.TryGetValue(name, out GameObject go) ? go : null;
    }
}
