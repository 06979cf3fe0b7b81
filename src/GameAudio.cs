/*
 * Named sounds map to Resources paths under "Sound/" and are played through AudioManager. Voice
 * and background music each keep the id of their last track, so a new one stops the old one first.
 * The other sounds are fire-and-forget effects.
 */
using UnityEngine;

/// <summary>
/// The game's named sounds over AudioManager; one voice line at a time.
/// </summary>
public class GameAudio
{
    /// <summary>
    /// Each value is the number in the voice file's name. For example, VO_Map plays
    /// "Sound/VO/vo_22".
    /// </summary>
    public enum VOType
    {
        VO_Hair_Color = 6,
        DressupIntro = 13,
        VO_Map = 22
    }

    static GameAudio s_instance;

    public static GameAudio Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameAudio();
            }
            return s_instance;
        }
    }

    string m_voGuid;
    string m_bgMusicGuid;

    #region Voice
    public void PlayVO(int id)
    {
        // A new line stops the one still speaking.
        if (m_voGuid != null)
        {
            // A finished line's id stays registered until it is stopped, so this also removes its
            // leftover AudioSource.
            AudioManager.Instance.StopMusicByGUID(m_voGuid);
        }
        m_voGuid = AudioManager.Instance.PlayMusic("Sound/VO/vo_" + id, 1f, false);
    }

    public void PlayVO(VOType type)
    {
        PlayVO((int)type);
    }
    #endregion

    #region Music
    public void PlayBackgroundMusicBySubject()
    {
        if (m_bgMusicGuid != null)
        {
            AudioManager.Instance.StopMusicByGUID(m_bgMusicGuid);
        }
        // For example, subject Soft gives "soft" and the path "Sound/bg_soft".
        string path = "Sound/bg_" + GameState.Instance.GetSubjectStr();
        // The volume is read once, at start. A later change to bgMusicVolume does not reach music
        // that is already playing.
        m_bgMusicGuid = AudioManager.Instance.PlayMusic(path, AudioManager.Instance.bgMusicVolume, true);
    }
    #endregion

    #region Sounds
    public void PlayCommonButton()
    {
        Play("Sound/button");
    }

    public void PlayCloseButton()
    {
        Play("Sound/button_close");
    }

    public void PlayToggleButton()
    {
        Play("Sound/button_toggle");
    }

    public void PlayCameraButton()
    {
        Play("Sound/camera");
    }

    public void PlayNextButton()
    {
        Play("Sound/button_next");
    }

    public void PlayMenuItemButton()
    {
        Play("Sound/menu_item");
    }

    public void PlaySidebar()
    {
        Play("Sound/sidebar");
    }

    public void PlayBenchChangePage()
    {
        Play("Sound/bench_page");
    }

    public void PlaySlideIn(int x = 0)
    {
        // With the default argument this plays "Sound/slide_in_0".
        Play("Sound/slide_in_" + x);
    }

    public void PlayToolPickup()
    {
        Play("Sound/tool_pickup");
    }

    public void PlayToolComplete()
    {
        Play("Sound/tool_complete");
    }

    // One of the three cheers.
    public void PlayRandomSound()
    {
        // The int overload's upper bound is exclusive, so this picks 1, 2 or 3, e.g.
        // "Sound/random_2".
        Play("Sound/random_" + Random.Range(1, 4));
    }

    void Play(string path)
    {
        // Plays at full volume with no delay. A missing clip is skipped silently.
        AudioManager.Instance.PlaySoundEffect(path);
    }
    #endregion
}
