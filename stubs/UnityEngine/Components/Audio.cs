// Stand-in for Unity's AudioClip/AudioSource: holds values and whether a clip is playing, no sound.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal readonly float m_Length;

        internal AudioClip(string name, float length) { m_Name = name ?? ""; m_Length = length; }

        public float length => m_Length;
    }

    public sealed class AudioSource : Behaviour
    {
        internal AudioClip m_Clip;
        [NonSerialized] internal bool m_Playing;

        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                m_Clip = value;
                if (value == null) m_Playing = false;
            }
        }

        public bool isPlaying => m_Playing && m_Clip != null;

        public void Play()
        {
            if (m_Clip == null) return;
            // Unity reports a disabled source as a warning; this stub logs it as an error and
            // plays nothing.
            if (!isActiveAndEnabled)
            {
                Engine.LogError("Can not play a disabled audio source");
                return;
            }
            m_Playing = true;
        }

        public void Stop() => m_Playing = false;
    }
}
