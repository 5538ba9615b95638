// Stand-in for Unity's Component and Behaviour; no rendering, physics or sound.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public Transform transform => m_GameObject.transform;
        public GameObject gameObject => m_GameObject;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
        internal override bool IsAlive => !m_Destroyed && m_GameObject != null;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.FindInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.IsAlive) Engine.Reconcile(mb);
            }
        }

        /// <summary>
        /// Unity makes isActiveAndEnabled public; here it is internal, so game code cannot read it.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && IsAlive && m_GameObject.activeInHierarchy;
    }
}
