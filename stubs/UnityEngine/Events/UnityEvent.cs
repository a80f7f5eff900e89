// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): listeners called in the order added.
// There are no inspector-wired calls: the engine's Instantiate copies the listeners, re-pointed to the clone's objects,
// so listeners added to a prefab act as calls wired in the editor.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> m_Calls;

        List<Delegate> Calls => m_Calls ??= new List<Delegate>();

        protected void AddCall(Delegate call) { Calls.Add(call); }
        protected void RemoveCall(Delegate call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }
        protected Delegate[] Snapshot() => Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke()
        {
            foreach (UnityAction a in Snapshot())
                a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Snapshot())
                a(arg0);
        }
    }
}
