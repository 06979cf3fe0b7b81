// Plain stand-in for part of the Unity engine: audio. Nothing is heard; a source "plays" for its clip's
// length on the stand-in's clock (or until stopped when looping), so isPlaying reads back real state.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [System.NonSerialized] bool m_Playing, m_Paused;
        [System.NonSerialized] double m_Start;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && m_Clip != null && (m_Loop || Time.s_Time - m_Start < m_Clip.length); }
        }

        public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.s_Time; }
        public void PlayDelayed(float delay) { Play(); m_Start += delay; }
        public void Stop() { m_Playing = false; m_Paused = false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
