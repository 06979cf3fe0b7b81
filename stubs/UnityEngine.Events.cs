// Plain stand-in for part of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
// Listeners are kept and invoked for real.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        protected void Add(Delegate d) { m_Calls.Add(d); }
        protected Delegate[] Calls() { return m_Calls.ToArray(); }

        // A copied object keeps its wiring: listeners on objects inside the copy point at their copies.
        internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in m_Calls)
            {
                Object n;
                if (d.Target is Object o && map.TryGetValue(o, out n)) e.m_Calls.Add(Delegate.CreateDelegate(d.GetType(), n, d.Method));
                else e.m_Calls.Add(d);
            }
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }
}
