// Stand-in for UnityEngine: GameObject (components, active state, tag, layer, Find, SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal SceneData m_Scene;
        string m_Tag = "Untagged";

        /// <summary>
        /// A plain field in this stub, so any int is stored; in Unity, setting layer outside 0 to
        /// 31 logs an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        /// A RectTransform (any Transform subclass) among the types replaces the Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManager.SceneForNew;
            Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            EngineLoop.CreateComponent(tt, this);
            EngineLoop.s_Objects.Add(this);
            foreach (Type t in components)
                if (t != tt)
                    AddComponent(t);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => transform.root.gameObject.m_IsPrefab;

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored in this stub; in Unity, setting a tag that is not defined in
            // the tag manager throws.
            set { m_Tag = value; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasLive = EngineLoop.IsLive(this) && activeInHierarchy;
            List<GameObject> affected = wasLive ? EngineLoop.CollectActive(this) : null;
            m_ActiveSelf = value;
            if (wasLive)
                EngineLoop.Deactivate(affected);
            else if (value && EngineLoop.IsLive(this) && activeInHierarchy)
                EngineLoop.Activate(EngineLoop.CollectActive(this));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return EngineLoop.ReplaceTransform(this, componentType);
            Component c = EngineLoop.CreateComponent(componentType, this);
            EngineLoop.FillSerialized(c, 0);
            if (EngineLoop.IsLive(this) && activeInHierarchy)
                EngineLoop.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t)
                    return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (c is T t)
                    results.Add(t);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        /// Depth first, this object first; inactive objects only with includeInactive.
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Collect(includeInactive, results);
        }

        void Collect<T>(bool includeInactive, List<T> results)
        {
            if (includeInactive || activeInHierarchy)
                foreach (Component c in m_Components)
                    if (c is T t)
                        results.Add(t);
            foreach (Transform child in transform.m_Children)
                child.gameObject.Collect(includeInactive, results);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        /// Calls the named method (private too, with no parameter or one that takes value) on every component of an active object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                received |= EngineLoop.SendWithArg(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// Finds an active object by name, or by path ("Parent/Child").
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineLoop.SceneObjects(false))
            {
                if (go.name != parts[0] || (name.StartsWith("/") && go.transform.m_Parent != null))
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }
}
