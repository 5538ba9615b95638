// Stand-in for Unity's MonoBehaviour: coroutines and Invoke driven by the headless player loop; no rendering, physics or sound.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableSent;
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = value != null ? Messages.Find(GetType(), methodName, 1) : Messages.Find(GetType(), methodName, 0) ?? Messages.Find(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Engine.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception ex) { Engine.LogException(ex); return null; }
            return Scheduler.Start(this, e, methodName);
        }

        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, methodName);
        public void StopAllCoroutines() => Scheduler.StopAll(this);

        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time);
    }
}
