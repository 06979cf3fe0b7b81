// Plain stand-in for part of the Unity engine: audio. Nothing is heard; a source "plays" for its clip's
// length on the stand-in's clock (or until stopped when looping), so isPlaying reads back real state.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { m_Name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop, m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        [System.NonSerialized] bool m_Playing, m_Paused;
        [System.NonSerialized] double m_Start, m_PausedAt, m_OneShotEnd;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float time { get { return m_Playing ? (float)((m_Paused ? m_PausedAt : Time.s_Time) - m_Start) : 0f; } }
        public bool isPlaying
        {
            get
            {
                if (m_Paused) return false;
                if (Time.s_Time < m_OneShotEnd) return true;
                return m_Playing && m_Clip != null && (m_Loop || Time.s_Time - m_Start < m_Clip.length);
            }
        }

        public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.s_Time; }
        public void PlayDelayed(float delay) { Play(); m_Start += delay; }
        public void Stop() { m_Playing = false; m_Paused = false; m_OneShotEnd = 0; }
        public void Pause() { if (!m_Paused) { m_Paused = true; m_PausedAt = Time.s_Time; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Time.s_Time - m_PausedAt; } }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) m_OneShotEnd = System.Math.Max(m_OneShotEnd, Time.s_Time + clip.length);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
