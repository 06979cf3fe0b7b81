// Plain stand-in for the Unity player loop: the host's part that drives the engine stand-in, one frame of
// 1/60 s at a time. Nothing is drawn or heard; the state the game reads back is real.
// Frame order: time, pending scene load, input, Start, Update, coroutines, Invoke timers, tweens,
// LateUpdate, end-of-frame coroutines, then the objects Destroy was asked for.
// An exception thrown by a game message or coroutine is not swallowed: it reaches the host (or the test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static string openedURL;
        public static bool quitRequested;

        internal const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool s_SuppressAwake;
        internal static string s_ActiveScene = "";
        static string s_PendingScene;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double time;
            public float rate;
        }

        // A fresh world: every object is gone without callbacks, and every table is empty.
        public static void Reset(string persistentDataPath)
        {
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_DestroyQueue.Clear(); s_Assets.Clear(); s_Scenes.Clear();
            s_SuppressAwake = false;
            s_ActiveScene = "";
            s_PendingScene = null;
            SceneManager.ClearEvents();
            Input.Reset();
            Time.s_Frame = 0; Time.s_Time = 0; Time.timeScale = 1f;
            DG.Tweening.DOTween.Clear();
            openedURL = null;
            quitRequested = false;
            Application.targetFrameRate = -1;
            Application.s_PersistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
            AudioListener.volume = 1f;
            // Every reset seeds Random with 0, so runs repeat exactly, unlike Unity, which seeds
            // it differently on each start.
            Random.InitState(0);
            EventSystems.EventSystem.current = null;
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }
        public static bool RunUntil(Func<bool> done, int maxFrames = 3600)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        public static void AddAsset(string path, Object asset)
        {
            s_Assets[path] = asset;
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go == null) return;
            // A prefab lives outside the scene: it is never active and gets no messages; its root counts as active.
            bool was = go.activeInHierarchy;
            if (go.m_Transform.m_Parent != null) go.m_Transform.SetParent(null, false);
            go.m_IsPrefab = true;
            go.m_ActiveSelf = true;
            if (was) SetHierarchyActive(go, false);
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }
        public static void Tap(Vector2 screenPosition) { Input.s_Taps.Enqueue(screenPosition); }

        public static void Frame()
        {
            Time.s_Frame++;
            Time.s_Time += Time.deltaTime;
            if (s_PendingScene != null) LoadNow(s_PendingScene);
            Input.NextFrame();

            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                var b = s_Behaviours[i];
                if (b.m_Started || !b.m_Awoken || !Live(b)) continue;
                b.m_Started = true;
                if (Send(b, "Start") is IEnumerator e && b.m_GameObject.activeInHierarchy) b.StartCoroutine(e, "Start");
            }
            foreach (var b in s_Behaviours.ToArray()) if (b.m_Started && Live(b)) Send(b, "Update");

            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_WaitFrame >= Time.s_Frame || c.m_Wait is WaitForEndOfFrame) continue;
                if (c.m_Wait is WaitForSeconds) { if (Time.s_Time + 1e-6 < c.m_WaitUntil) continue; }
                else if (c.m_Wait is YieldInstruction y && y.keepWaiting) continue;
                Step(c);
            }

            foreach (var inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (Time.s_Time + 1e-6 < inv.time) continue;
                if (inv.rate > 0) inv.time += inv.rate; else s_Invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Call(m, inv.owner);
            }

            DG.Tweening.DOTween.Tick(Time.deltaTime);

            foreach (var b in s_Behaviours.ToArray()) if (b.m_Started && Live(b)) Send(b, "LateUpdate");

            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Done);

            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                var e = s_DestroyQueue[i];
                if (e.Value > Time.s_Time + 1e-6) continue;
                s_DestroyQueue.RemoveAt(i--);
                DestroyNow(e.Key);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static bool Live(Behaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy; }

        // ---- scenes ----

        internal static void RequestScene(string name) { s_PendingScene = name; }

        static void LoadNow(string name)
        {
            s_PendingScene = null;
            foreach (var go in s_Objects.ToArray())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroy && !go.m_IsPrefab) DestroyNow(go);
            s_ActiveScene = name;
            // Like a scene file: every object exists before any Awake runs.
            Action build;
            if (s_Scenes.TryGetValue(name, out build))
            {
                s_SuppressAwake = true;
                try { build(); }
                finally { s_SuppressAwake = false; }
                foreach (var go in s_Objects.ToArray())
                    if (go.m_Transform.m_Parent == null && go.activeInHierarchy) SetHierarchyActive(go, true);
            }
            SceneManager.RaiseLoaded(new Scene(name), LoadSceneMode.Single);
        }

        // ---- lifecycle ----

        internal static void SetHierarchyActive(GameObject go, bool active)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (active) c.OnBecameActive(); else c.OnBecameInactive();
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) SetHierarchyActive(ch.m_GameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                go.m_Destroying = true;
                if (was) SetHierarchyActive(go, false);
                SendDestroy(go);
                var p = go.m_Transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.m_Transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) b.Disable();
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
            foreach (var ch in go.m_Transform.m_Children.ToArray()) SendDestroy(ch.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (var c in go.m_Components)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.m_Destroyed = true;
            }
            foreach (var ch in go.m_Transform.m_Children) MarkDestroyed(ch.m_GameObject);
        }

        // ---- messages, found by name like Unity's (private or public, also in base classes) ----

        internal static object Send(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            return m == null ? null : Call(m, mb);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_Methods[key] = m;
            return m;
        }

        internal static object Call(MethodInfo m, object target)
        {
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // ---- coroutines ----

        // Runs a coroutine up to its next yield. A nested IEnumerator runs in place; a finished
        // coroutine resumes at once the ones that wait for it.
        internal static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    c.m_Done = true;
                    foreach (var w in s_Coroutines.ToArray())
                        if (!w.m_Done && w.m_Wait == c) Step(w);
                    return;
                }
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch { c.m_Done = true; throw; }
                if (c.m_Done) return;
                if (!moved) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator e) { c.m_Stack.Push(e); continue; }
                c.m_Wait = y;
                c.m_WaitFrame = Time.s_Frame;
                if (y is WaitForSeconds ws) c.m_WaitUntil = Time.s_Time + ws.m_Seconds;
                return;
            }
        }
    }
}
