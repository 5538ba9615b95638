// Stand-in for Unity's Instantiate: clones a hierarchy and copies fields the way Unity's serializer does; no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly s_StandIn = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool hasParent, bool hasPosRot, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (hasParent && (object)parent == null) hasParent = false;
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(srcRoot, map, pairs);
            root.m_Name = srcRoot.m_Name + "(Clone)";
            foreach ((Component src, Component dst) in pairs) CopyComponent(src, dst, map);

            Transform st = srcRoot.transform, rt = root.transform;
            Vector3 wp = st.position, ws = st.lossyScale;
            Quaternion wr = st.rotation;
            if (hasParent)
            {
                // With a parent, the given position and rotation are ignored, and the clone's
                // local position and rotation take the original's world values. Unity's overload
                // that takes a position, a rotation and a parent places the clone at that world
                // position and rotation instead.
                rt.AttachTo(parent);
                rt.m_LocalPosition = wp;
                rt.m_LocalRotation = wr;
            }
            else
            {
                Engine.AddRoot(root, Engine.CurrentScene);
                rt.m_LocalPosition = hasPosRot ? position : wp;
                rt.m_LocalRotation = hasPosRot ? rotation.Normalized() : wr;
                rt.m_LocalScale = ws;
            }
            Engine.ReconcileTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            Transform st = src.transform;
            var go = new GameObject(src.m_Name, st is RectTransform, true) { m_ActiveSelf = src.m_ActiveSelf, m_Tag = src.m_Tag };
            Transform dt = go.transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            map[src] = go;
            map[st] = dt;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                var dc = (Component)Activator.CreateInstance(sc.GetType(), true);
                dc.m_GameObject = go;
                go.m_Components.Add(dc);
                map[sc] = dc;
                pairs.Add((sc, dc));
                if (dc is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.m_GameObject, map, pairs).transform.AttachTo(dt);
            return go;
        }

        // Fields of the stand-in's own components are all copied (they model Unity's native state);
        // script fields follow the serializer: public or [SerializeField], not [NonSerialized], of a serializable type.
        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool standIn = t.Assembly == s_StandIn;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsNonSerialized(f)) continue;
                    if (!standIn && !IsSerializedField(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, standIn));
                }
            }
        }

        // Like Unity's serializer, a script's serialized strings, lists and arrays are never null.
        internal static void FillSerializedDefaults(Component c)
        {
            if (c.GetType().Assembly == s_StandIn) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!IsSerializedField(f) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (IsList(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !IsNonSerialized(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsNonSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool IsSerializableType(Type t)
        {
            // Every value type counts as serializable here, while Unity serializes a custom struct
            // only when it is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t)) return IsElementType(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        static bool IsElementType(Type e) => !e.IsArray && !IsList(e) && IsSerializableType(e);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);

        static object CopyValue(object value, Dictionary<object, object> map, bool lenient)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            // Copies made here are remembered, so a plain object shared by two fields in the
            // original becomes one shared copy in the clone. Unity's serializer gives each field
            // its own copy.
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, lenient), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, lenient));
                return copy;
            }
            if (value is UnityEventBase ev) return ev.CloneRemapped(map);
            if (!IsPlainSerializable(t)) return lenient ? value : null;
            object plain;
            try { plain = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { plain = RuntimeHelpers.GetUninitializedObject(t); }
            map[value] = plain;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Declared))
                    if (IsSerializedField(f)) f.SetValue(plain, CopyValue(f.GetValue(value), map, false));
            return plain;
        }
    }
}
