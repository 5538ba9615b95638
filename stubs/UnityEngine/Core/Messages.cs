// Stand-in for Unity's message dispatch (Awake, Update, ... found by reflection); no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most-derived instance method of that name and parameter count, any visibility, below MonoBehaviour.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
            s_Cache[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception ex) { Engine.LogException(ex); return null; }
        }

        internal static object Send(MonoBehaviour target, string name, object[] args = null)
        {
            MethodInfo m = Find(target.GetType(), name, args == null ? 0 : args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        // Sends a message; one declared as IEnumerator (Start, OnApplicationFocus, ...) runs as a coroutine.
        internal static void SendMaybeCoroutine(MonoBehaviour target, string name, object[] args = null)
        {
            if (Send(target, name, args) is IEnumerator routine) Scheduler.Start(target, routine);
        }
    }
}
