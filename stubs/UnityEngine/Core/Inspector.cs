// Stand-in for the Unity editor's inspector: sets serialized fields by name, as the serializer would; no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class Inspector
    {
        const BindingFlags Any = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Set(object target, string field, object value)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            FieldInfo f = null;
            for (Type t = target.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, Any);
            if (f == null) throw new MissingFieldException(target.GetType().FullName, field);
            f.SetValue(target, Convert(value, f.FieldType));
        }

        // Like dragging into an inspector slot: a GameObject fills a component slot with its component,
        // a sequence fills an array or List<T>, numbers and enums convert.
        static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface)) return go.GetComponent(type);
            if (value is Component c)
            {
                if (type == typeof(GameObject)) return c.gameObject;
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface) return c.gameObject.GetComponent(type);
            }
            if (!(value is string) && value is IEnumerable seq)
            {
                if (type.IsArray)
                {
                    Type e = type.GetElementType();
                    var items = new List<object>();
                    foreach (object item in seq) items.Add(Convert(item, e));
                    Array array = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                if (Cloner.IsList(type))
                {
                    Type e = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in seq) list.Add(Convert(item, e));
                    return list;
                }
            }
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
