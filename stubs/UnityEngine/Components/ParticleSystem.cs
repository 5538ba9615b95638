// Stand-in for Unity's ParticleSystem: it takes the game's calls and draws nothing.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal bool m_Loop = true;

        public void Play() { }

        public void Stop() { }

        public void Emit(int count) { }

        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get => m_Loop; set => m_Loop = value; }
    }
}
