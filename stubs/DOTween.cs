// Stands in for DOTween (Demigiant's tween library), written from its callers. Tweens really change
// their targets over the engine stand-in's clock: the engine calls DOTween.Tick(dt) once a frame,
// after Update and coroutines, and DOTween.Clear() from Host.Reset. A tween plays at once, reads its
// start value when it starts (after its delay), and is killed silently once its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack, InOutBack, OutBounce }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            running.Add(s);
            return s;
        }

        internal static T To<T>(T t, object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool snapping = false) where T : Tweener
        {
            t.target = target;
            t.getter = getter;
            t.setter = setter;
            t.endValue = endValue;
            t.duration = duration;
            t.snapping = snapping;
            running.Add(t);
            return t;
        }

        // Called by the engine once a frame.
        internal static void Tick(float dt)
        {
            foreach (Tween t in running.ToArray())
                if (t.active && !t.isSequenced) t.Update(dt);
            running.RemoveAll(t => !t.active || t.isSequenced);
        }

        // Called by Host.Reset: every tween is dropped without callbacks.
        internal static void Clear()
        {
            foreach (Tween t in running.ToArray()) t.Stop();
            running.Clear();
        }

        internal static void Detach(Tween t) { running.Remove(t); }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in running.ToArray())
            {
                if (t.active && !t.isSequenced && ReferenceEquals(t.target, target))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay, loopPos;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true, started, completed, isSequenced, loopStart = true;

        internal abstract float Duration { get; }
        internal abstract void Startup();
        // Sets the state at time `to` of one loop; loopStart: the first call of this loop.
        internal abstract void Goto(float to, bool loopStart);

        internal bool TargetGone() { return target is UnityEngine.Object o && o == null; }

        internal void Update(float dt)
        {
            if (TargetGone()) { Stop(); return; }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started) { started = true; Startup(); }
            float d = Duration;
            // At most three loop ends are passed in one frame here, and whatever is left of a
            // longer step is dropped; DOTween carries the whole elapsed time into the later loops.
            for (int guard = 0; guard < 3 && active; guard++)
            {
                float to = Math.Min(d, loopPos + dt);
                dt -= to - loopPos;
                loopPos = to;
                bool first = loopStart;
                loopStart = false;
                Goto(to, first);
                if (!active || loopPos < d) return;
                if (loops >= 0 && ++loopsDone >= Math.Max(loops, 1)) { Finish(); return; }
                loopPos = 0;
                loopStart = true;
                if (dt <= 0) return;
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (!complete) { Stop(); return; }
            if (!started) { started = true; Startup(); }
            bool first = loopStart;
            loopStart = false;
            Goto(Duration, first);
            if (active) Finish();
        }

        internal void Finish()
        {
            completed = true;
            active = false;
            if (onComplete != null) onComplete();
        }

        internal virtual void Stop() { active = false; }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;
        internal bool snapping;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 startValue, endValue;

        internal override float Duration { get { return duration; } }

        internal override void Startup() { startValue = getter(); }

        internal override void Goto(float to, bool loopStart)
        {
            Vector3 v = to >= duration ? endValue : Evaluate(EaseKit.Value(ease, to / duration));
            if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            setter(v);
        }

        internal virtual Vector3 Evaluate(float e) { return startValue + (endValue - startValue) * e; }
    }

    sealed class ValueTweener : Tweener { }

    // Euler angles; Fast takes the shorter way round on each axis.
    sealed class RotateTweener : Tweener
    {
        internal override void Startup()
        {
            base.Startup();
            Vector3 d = endValue - startValue;
            endValue = startValue + new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            if (a < -180f) a += 360f;
            return a;
        }
    }

    // Catmull-Rom through the start position and the waypoints, at constant speed along its length.
    sealed class PathTweener : Tweener
    {
        internal Vector3[] waypoints;
        internal int resolution;
        readonly List<Vector3> samples = new List<Vector3>();
        readonly List<float> lengths = new List<float>();

        internal override void Startup()
        {
            base.Startup();
            List<Vector3> p = new List<Vector3> { startValue };
            p.AddRange(waypoints);
            int res = Math.Max(1, resolution);
            samples.Clear();
            for (int i = 0; i < p.Count - 1; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int k = 0; k < res; k++)
                {
                    float t = (float)k / res;
                    samples.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
                        + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t)));
                }
            }
            samples.Add(endValue);
            lengths.Clear();
            float total = 0;
            lengths.Add(0);
            for (int i = 1; i < samples.Count; i++)
            {
                total += Vector3.Distance(samples[i - 1], samples[i]);
                lengths.Add(total);
            }
        }

        internal override Vector3 Evaluate(float e)
        {
            float total = lengths[lengths.Count - 1];
            float s = Mathf.Clamp01(e) * total;
            for (int i = 1; i < samples.Count; i++)
            {
                if (s > lengths[i]) continue;
                float seg = lengths[i] - lengths[i - 1];
                return seg > 0 ? Vector3.Lerp(samples[i - 1], samples[i], (s - lengths[i - 1]) / seg) : samples[i];
            }
            return endValue;
        }
    }

    // x and z move straight to the end; y adds numJumps arcs of jumpPower on top.
    sealed class JumpTweener : Tweener
    {
        internal float jumpPower;
        internal int numJumps;

        internal override Vector3 Evaluate(float e)
        {
            Vector3 v = base.Evaluate(e);
            float q = e * Math.Max(numJumps, 1);
            q -= (float)Math.Floor(q);
            v.y += jumpPower * 4f * q * (1f - q);
            return v;
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool touched, done;
        }

        readonly List<Item> items = new List<Item>();
        float length;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration { get { return length; } }

        internal override void Startup() { }

        internal void Add(Tween t, TweenCallback callback, float span)
        {
            if (t != null)
            {
                DOTween.Detach(t);
                t.isSequenced = true;
            }
            if (t != null || callback != null) items.Add(new Item { at = length, tween = t, callback = callback });
            length += span;
        }

        internal override void Goto(float to, bool loopStart)
        {
            if (loopStart)
                foreach (Item it in items) it.touched = it.done = false;
            if (length > 0 && to < length) to = length * EaseKit.Value(ease, to / length);
            foreach (Item it in items)
            {
                if (!active) return;
                if (it.done || to < it.at) continue;
                if (it.callback != null)
                {
                    it.done = true;
                    it.callback();
                    continue;
                }
                Tween c = it.tween;
                if (c.TargetGone()) { Stop(); return; }
                if (!c.started) { c.started = true; c.Startup(); }
                float cd = c.Duration;
                bool end = to >= it.at + cd;
                c.Goto(end ? cd : to - it.at, !it.touched);
                it.touched = true;
                if (end)
                {
                    it.done = true;
                    c.completed = true;
                    if (c.onComplete != null) c.onComplete();
                }
            }
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (Item it in items)
                if (it.tween != null) it.tween.Stop();
        }
    }

    static class EaseKit
    {
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;

        internal static float Value(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return x * (2f - x);
                case Ease.InBack: return C3 * x * x * x - C1 * x * x;
                case Ease.OutBack: return 1f + C3 * (x - 1f) * (x - 1f) * (x - 1f) + C1 * (x - 1f) * (x - 1f);
                case Ease.InOutBack:
                    return x < 0.5f
                        ? (2f * x) * (2f * x) * ((C2 + 1f) * 2f * x - C2) / 2f
                        : ((2f * x - 2f) * (2f * x - 2f) * ((C2 + 1f) * (2f * x - 2f) + C2) + 2f) / 2f;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (x < 1f / d) return n * x * x;
                    if (x < 2f / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
                    if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
                    x -= 2.625f / d;
                    return n * x * x + 0.984375f;
                default: return x;
            }
        }
    }

    // What WaitForCompletion gives a coroutine: it waits until the tween completes or is killed.
    sealed class TweenWait : YieldInstruction
    {
        readonly Tween tween;
        internal TweenWait(Tween tween) { this.tween = tween; }
        internal override bool keepWaiting { get { return tween.active && !tween.completed; } }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Only one loop of the appended tween is timed and played here; DOTween counts all its
        /// loops in the sequence, turning infinite loops into one.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t, null, t.Duration); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, null, interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(null, callback, 0); return s; }
    }

    public static class TweenExtensions
    {
        public static YieldInstruction WaitForCompletion(this Tween t) { return new TweenWait(t); }
        // Tweens play as soon as they are made; Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween { return t; }
        public static void Kill(this Tween t, bool complete = false) { t.DoKill(complete); }
    }
}
