// Stand-in for Unity's GameObject: components, activation, tags and lookups; no rendering, physics or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal string m_Tag = "Untagged";
        [NonSerialized] internal SceneData m_RootScene;   // set on root objects only
        [NonSerialized] internal bool m_Covers;           // a full-screen panel that catches the pointer (Host.Cover)

        // Detached object with a transform; the caller places it (root or child).
        internal GameObject(string name, bool rectTransform, bool detached)
        {
            m_Name = name ?? "";
            Transform t = Transform.Create(rectTransform);
            t.m_GameObject = this;
            m_Components.Add(t);
        }

        /// <summary>
        /// Unity's constructors are public; here every one is internal, so only engine code can
        /// create objects.
        /// </summary>
        internal GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform) : this(name, rectTransform, true)
        {
            Engine.AddRoot(this, Engine.CurrentScene);
        }

        internal GameObject(string name, Transform parent) : this(name, parent is RectTransform, true)
        {
            if (parent == null) Engine.AddRoot(this, Engine.CurrentScene);
            else transform.AttachTo(parent);
        }

        /// <summary>
        /// AddComponent is public in Unity but internal here, so game scripts cannot add components
        /// at run time.
        /// </summary>
        internal T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        /// <summary>
        /// Unity exposes activeInHierarchy publicly; here it is internal, so game code can only
        /// read activeSelf.
        /// </summary>
        internal bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; ; t = t.m_Parent)
                {
                    GameObject go = t.m_GameObject;
                    if (!go.m_ActiveSelf || go.m_Dying || go.m_Destroyed) return false;
                    if (t.m_Parent == null) return go.m_RootScene != null && go.m_RootScene.Kind != SceneKind.Templates;
                }
            }
        }

        // Active flags up the chain, ignoring whether the root is a template (used by the component lookups).
        internal bool activeInChain
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active => activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.ReconcileTree(this);
        }

        /// <summary>
        /// Any string is taken as a tag here; Unity throws when the tag is not defined in its tag
        /// manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInChain) return default;
            return FindInChildren<T>(this, includeInactive);
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            foreach (Component c in go.m_Components)
                if (c is T t) return t;
            foreach (Transform child in go.transform.m_Children)
            {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
                T found = FindInChildren<T>(child.m_GameObject, includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        internal T FindInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInChain) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is T found) return found;
            }
            return default;
        }

        public static GameObject Find(string name) => Engine.FindGameObject(name);
    }
}
