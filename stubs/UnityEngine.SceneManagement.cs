// Plain stand-in for part of the Unity engine: UnityEngine.SceneManagement. Scenes are not files here:
// LoadScene takes effect at the start of the next frame: the root objects not kept by DontDestroyOnLoad
// are destroyed, the scene becomes active, the builder given to Host.RegisterScene creates its objects
// (all exist before any Awake runs), and sceneLoaded is raised.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Host.s_ActiveScene); }
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void ClearEvents() { sceneLoaded = null; }
    }
}
