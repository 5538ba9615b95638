// Stand-in for Unity's UnityEvent: persistent (inspector-wired) and runtime listeners; no rendering, physics or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_Persistent = new List<Delegate>();
        [NonSerialized] internal readonly List<Delegate> m_Runtime = new List<Delegate>();

        // Runtime listeners only; the inspector-wired ones stay, as in Unity.
        public void RemoveAllListeners() => m_Runtime.Clear();

        // Unity skips a call whose target is a destroyed Object.
        internal static bool AllowInvoke(Delegate d) => !(d.Target is Object o) || o.IsAlive;

        internal List<Delegate> Calls()
        {
            var calls = new List<Delegate>(m_Persistent);
            calls.AddRange(m_Runtime);
            return calls;
        }

        // The clone made by Instantiate: persistent calls copied, their targets remapped into the clone.
        internal UnityEventBase CloneRemapped(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in m_Persistent)
                copy.m_Persistent.Add(d.Target != null && map.TryGetValue(d.Target, out object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method)
                    : d);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Runtime.Add(call);

        public void RemoveListener(UnityAction call) =>
            m_Runtime.RemoveAll(d => Equals(d.Target, call.Target) && d.Method == call.Method);

        internal void AddPersistentListener(UnityAction call) => m_Persistent.Add(call);

        // Persistent listeners first, then runtime ones; an exception stops the rest, as in Unity.
        internal void Invoke()
        {
            foreach (Delegate d in Calls())
                if (AllowInvoke(d)) ((UnityAction)d)();
        }
    }
}
