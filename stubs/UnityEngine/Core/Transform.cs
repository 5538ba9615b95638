// Stand-in for Unity's Transform/RectTransform: a real position/rotation/scale hierarchy; no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Vector3 m_LocalPosition;
        [NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform() { }

        internal static Transform Create(bool rect) => rect ? new RectTransform() : new Transform();

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : Quaternion.Mul(m_Parent.rotation, m_LocalRotation).Normalized();
            set => m_LocalRotation = (m_Parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_Parent.rotation), value)).Normalized();
        }

        internal Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.Normalized(); }

        public Vector3 eulerAngles { get => rotation.ToEuler(); set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_LocalRotation.ToEuler(); set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public int childCount => m_Children.Count;

        public Vector3 up => Quaternion.Rotate(rotation, Vector3.up);

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + Quaternion.Rotate(m_LocalRotation, Vector3.Scale(m_LocalScale, p));
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Rotate(Quaternion.Inverse(m_LocalRotation), p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform GetChild(int index) => m_Children[index];

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in current.m_Children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
        public Transform FindChild(string name) => Find(name);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this))
                {
                    Engine.LogError("Cannot set the parent of '" + name + "': the new parent is one of its own children.");
                    return;
                }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            SceneData scene = Engine.SceneOf(m_GameObject);
            Detach();
            if (parent == null) Engine.AddRoot(m_GameObject, scene);
            else AttachTo(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ReconcileTree(m_GameObject);
        }

        internal void Detach()
        {
            if (m_Parent != null) { m_Parent.m_Children.Remove(this); m_Parent = null; }
            else Engine.RemoveRoot(m_GameObject);
        }

        internal void AttachTo(Transform parent)
        {
            m_Parent = parent;
            parent.m_Children.Add(this);
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            SceneData s = m_GameObject.m_RootScene;
            return s == null ? 0 : s.Roots.IndexOf(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                List<Transform> list = m_Parent.m_Children;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
            else if (m_GameObject.m_RootScene != null)
            {
                List<GameObject> roots = m_GameObject.m_RootScene.Roots;
                roots.Remove(m_GameObject);
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), m_GameObject);
            }
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;
            public ChildEnumerator(Transform outer) { m_Outer = outer; }
            public object Current => m_Outer.GetChild(m_Index);
            public bool MoveNext() => ++m_Index < m_Outer.childCount;
            public void Reset() => m_Index = -1;
        }

        // In the object's own space, as Unity's default.
        public void Translate(Vector3 translation) => position += Quaternion.Rotate(rotation, translation);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = Quaternion.Mul(m_LocalRotation, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        // Kept as the x/y of localPosition (no layout here).
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
    }
}
