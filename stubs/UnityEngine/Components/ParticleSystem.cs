// Stand-in for Unity's ParticleSystem: records play/stop/emit, draws nothing.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] internal bool m_Playing;
        [NonSerialized] internal int m_Emitted;
        internal bool m_Loop = true;

        internal bool isPlaying => m_Playing;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (withChildren) foreach (ParticleSystem p in Children()) p.m_Playing = true;
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (ParticleSystem p in Children()) p.m_Playing = false;
        }

        public void Emit(int count) => m_Emitted += count;

        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get => m_Loop; set => m_Loop = value; }

        System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            var stack = new System.Collections.Generic.Stack<Transform>(transform.m_Children);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is ParticleSystem p) yield return p;
                foreach (Transform child in t.m_Children) stack.Push(child);
            }
        }
    }
}
