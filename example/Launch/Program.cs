using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part of the start: the Launch scene's object, then frames until the launch loading
// has brought up Home. Every line printed (the game's Debug.Log too) carries its frame.
static class Program
{
    static int Main()
    {
        Console.SetOut(new FrameWriter(Console.Out));

        string dataPath = Path.Combine(Path.GetTempPath(), "hair-salon-launch");
        Directory.CreateDirectory(dataPath);
        Host.Reset(dataPath);

        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);

        new GameObject("LaunchManager").AddComponent<LaunchManager>();
        Console.WriteLine("launch object created");

        bool loadingSeen = false;
        bool done = Host.RunUntil(() =>
        {
            if (!loadingSeen && Loading.current != null)
            {
                // LaunchManager sets the volume in the frame it puts up the loading.
                loadingSeen = true;
                Console.WriteLine("audio volume " + AudioListener.volume + " (PlayerPrefs audio = " + PlayerPrefs.GetInt("audio", 1) + ")");
                Console.WriteLine("launch loading up, delay " + Loading.current.delay + " s");
            }
            return loadingSeen && Loading.current == null;
        }, 600);

        if (!done)
        {
            Console.WriteLine("the launch loading did not finish");
            return 1;
        }
        Console.WriteLine("launch loading gone, active scene " + SceneManager.GetActiveScene().name);
        return 0;
    }

    sealed class FrameWriter : TextWriter
    {
        readonly TextWriter m_Out;
        public FrameWriter(TextWriter output) { m_Out = output; }
        public override Encoding Encoding { get { return m_Out.Encoding; } }
        public override void Write(char value) { m_Out.Write(value); }
        public override void WriteLine(string value) { m_Out.WriteLine("frame " + Time.frameCount + ": " + value); }
    }
}
