// Plain stand-in for part of the Unity engine: Application, PlayerPrefs, Input, Time, Screen, Debug,
// Resources, the attributes, the enums and AndroidJavaClass/AndroidJavaObject.
// Nothing is drawn or heard; the state the game reads back is real.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum KeyCode { Escape = 27 }

    // OpenURL and Quit record what was asked, in Host.openedURL and Host.quitRequested; Quit saves
    // PlayerPrefs first, as Unity does.
    public static class Application
    {
        /// <summary>
        /// This is one fixed folder for every game in this stub, unlike Unity, whose
        /// persistentDataPath is built from the company and product names.
        /// </summary>
        internal static string s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");

        /// <summary>
        /// This is always LinuxPlayer in this stub, whatever the machine, unlike Unity, which
        /// reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static void OpenURL(string url) { Host.openedURL = url; }
        public static void Quit() { PlayerPrefs.Save(); Host.quitRequested = true; }
    }

    // Values in memory; Save writes them to PlayerPrefs.txt under persistentDataPath, read back at the
    // next start (Host.Reset) or at first use. One key a line: type, key, value, tab-separated.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Values { get { if (s_Values == null) Load(); return s_Values; } }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i") s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else s_Values[key] = v;
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    // Fed by Host.PressKey and Host.Tap.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        internal static readonly Queue<Vector2> s_Taps = new Queue<Vector2>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static bool s_MouseDown, s_MouseHeld;
        static Vector2 s_MousePosition;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

        internal static void Reset()
        {
            s_PendingKeys.Clear(); s_Taps.Clear(); s_KeysDown.Clear();
            s_MouseDown = s_MouseHeld = false;
            s_MousePosition = Vector2.zero;
            multiTouchEnabled = true;
        }

        // A tap: the button goes down in one frame and up in the next.
        internal static void NextFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseDown = false;
            if (s_MouseHeld) { s_MouseHeld = false; }
            else if (s_Taps.Count > 0)
            {
                s_MousePosition = s_Taps.Dequeue();
                s_MouseDown = s_MouseHeld = true;
            }
        }
    }

    public static class Time
    {
        internal static int s_Frame;
        internal static double s_Time;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return Host.FrameTime * timeScale; } }
        public static int frameCount { get { return s_Frame; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed in this stub, unlike Unity, which reports the real window or
        /// display size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Finds what Host.AddAsset put in the table; a prefab asked for as a component gives that component.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object a;
            if (!Host.s_Assets.TryGetValue(path, out a) || !a) return null;
            if (systemTypeInstance.IsInstanceOfType(a)) return a;
            GameObject go = a as GameObject ?? (a as Component)?.gameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            if (go != null && systemTypeInstance == typeof(GameObject)) return go;
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped in this stub, unlike Unity, which keeps it in a public header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The min and max values are dropped in this stub, unlike Unity, which keeps them in
        /// public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    // AddComponent adds the required components first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        /// <summary>
        /// This stub takes one required type per attribute, unlike Unity, which also has
        /// constructors taking two or three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    // Off-device the game never reaches the Java side: every call gives the default.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
