using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine world with its own PlayerPrefs folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Host.Reset(dataPath);
        // The play lives as long as the process: a test starts in free play.
        GameState.Instance.SetMode(GameState.Mode.Free);
        // The voice lines, long enough to be still speaking when a test asks which one is.
        for (int id = 1; id <= 40; id++)
        {
            Host.AddAsset("Sound/VO/vo_" + id, AudioClip.Create("vo_" + id, 600, 1, 10, false));
        }
    }

    // The voice line AudioManager is playing, 0 for none.
    protected static int Voice()
    {
        foreach (AudioSource source in AudioManager.Instance.GetComponents<AudioSource>())
        {
            if (source.isPlaying && source.clip.name.StartsWith("vo_"))
            {
                return int.Parse(source.clip.name.Substring(3));
            }
        }
        return 0;
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
        ScreenKit.DeleteImages();
    }
}
