/*
 * Every PlayMusic call adds a new AudioSource to the one shared object and files it under a fresh
 * GUID. StopMusicByGUID is the only thing that removes such a source, so callers must keep the id.
 * Sound effects get a source of their own that destroys itself once the clip has finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays clips from Resources on AudioSources of its own object, kept across scenes. Music is
/// stopped by the id PlayMusic gives; a clip that is not there is not played.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager s_instance;

    public static AudioManager Instance
    {
        get
        {
            // The first access builds the object and marks it DontDestroyOnLoad, so the sources it
            // holds survive scene loads.
            if (s_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioManager>();
            }
            return s_instance;
        }
    }

    public float bgMusicVolume = 1f;

    Dictionary<string, AudioSource> m_musics = new Dictionary<string, AudioSource>();

    public string PlayMusic(string path, float volume, bool loop)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(path);
        source.volume = volume;
        source.loop = loop;
        // The source is registered even when the clip is missing, so the returned id can still be
        // stopped and its source removed.
        if (source.clip)
        {
            source.Play();
        }

        string guid = Guid.NewGuid().ToString();
        m_musics[guid] = source;
        return guid;
    }

    public void StopMusicByGUID(string guid)
    {
        AudioSource source;
        // An unknown or already stopped id does nothing.
        if (m_musics.TryGetValue(guid, out source))
        {
            m_musics.Remove(guid);
            source.Stop();
            Destroy(source);
        }
    }

    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            return;
        }

        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.PlayDelayed(delay);
        // The source is removed after the delay plus the clip's length. For example, a delay of
        // 0.5 s and a 2 s clip give 2.5 s.
        Destroy(source, delay + clip.length);
    }
}
