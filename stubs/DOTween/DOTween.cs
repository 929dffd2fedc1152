// Stand-in for DOTween (DG.Tweening): the tween engine the game uses -- DOTween.To/Kill, Tween and Tweener
// with ease, loops, delay, speed-based paths and callbacks. Every live tween is advanced by Time.deltaTime
// once a frame by an updater registered with UnityHost the first time a tween is made.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InCubic,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Full3D
    }

    public enum AxisConstraint
    {
        None
    }

    public struct Color2
    {
        public Color ca;
        public Color cb;

        public Color2(Color ca, Color cb)
        {
            this.ca = ca;
            this.cb = cb;
        }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;

        private bool began;        // start value taken from the target
        private bool started;      // delay over, OnStart fired
        private bool appliedEarly; // zero duration: end value applied on creation
        private float delayElapsed;
        private float time;        // position inside the current loop
        private int completedLoops;

        internal Tween()
        {
        }

        // Takes the start value from the target.
        internal abstract void Begin();

        // Applies the eased progress; loop is the number of whole changes to add (Incremental).
        internal abstract void Set(float eased, int loop);

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (!complete || loops < 0)
            {
                active = false;
                return;
            }
            if (!began)
            {
                DoBegin();
            }
            ApplyEnd();
            active = false;
            if (!started)
            {
                started = true;
                Call(onStart);
            }
            Call(onComplete);
        }

        internal void ApplyNow()
        {
            DoBegin();
            Apply(1f, 0);
            appliedEarly = true;
        }

        internal void Step(float dt)
        {
            if (!active)
            {
                return;
            }
            if ((object)target != null && target == null)
            {
                active = false;
                return;
            }
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
                if (!began)
                {
                    DoBegin();
                }
                started = true;
                Call(onStart);
                if (!active)
                {
                    return;
                }
            }
            bool finished = false;
            if (duration <= 0f)
            {
                finished = true;
            }
            else
            {
                time += dt;
                while (time >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        finished = true;
                        break;
                    }
                    time -= duration;
                    completedLoops++;
                }
            }
            if (finished)
            {
                ApplyEnd();
            }
            else
            {
                Apply(time / duration, completedLoops);
            }
            Call(onUpdate);
            if (finished && active)
            {
                active = false;
                Call(onComplete);
            }
        }

        private void DoBegin()
        {
            began = true;
            Begin();
        }

        private void ApplyEnd()
        {
            if (appliedEarly)
            {
                return;
            }
            Apply(1f, loops < 0 ? completedLoops : Math.Max(loops, 1) - 1);
        }

        private void Apply(float t, int loop)
        {
            int add = 0;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            else if (loopType == LoopType.Incremental)
            {
                add = loop;
            }
            Set(Evaluate(ease, t), add);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // Getter/setter tween between two values; progress past 1 (Incremental loops) extrapolates.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T> endFromStart;
        private readonly bool fixedStart;
        private T start;
        private T end;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp,
            Func<T, T> endFromStart = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.endFromStart = endFromStart;
        }

        internal ValueTweener(T start, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
            : this(null, setter, end, duration, lerp)
        {
            this.start = start;
            fixedStart = true;
        }

        internal override void Begin()
        {
            if (!fixedStart)
            {
                start = getter();
            }
            if (endFromStart != null)
            {
                end = endFromStart(start);
            }
        }

        internal override void Set(float eased, int loop)
        {
            setter(lerp(start, end, loop + eased));
        }
    }

    // Random jitter around the start value with fading strength, back on the start value at the end.
    internal sealed class ShakeTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 strength;
        private readonly int vibrato;
        private readonly float randomness;
        private Vector3 start;
        private Vector3[] offsets;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength,
            int vibrato, float randomness)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
        }

        internal override void Begin()
        {
            start = getter();
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            offsets = new Vector3[n + 1];
            offsets[0] = new Vector3(0f, 0f, 0f);
            offsets[n] = new Vector3(0f, 0f, 0f);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int k = 1; k < n; k++)
            {
                float fade = (n - k) / (float)n;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                double rad = angle * Math.PI / 180.0;
                offsets[k] = new Vector3((float)Math.Cos(rad) * strength.x * fade, (float)Math.Sin(rad) * strength.y * fade,
                    UnityEngine.Random.Range(-1f, 1f) * strength.z * fade);
            }
        }

        internal override void Set(float eased, int loop)
        {
            int n = offsets.Length - 1;
            float p = Math.Max(0f, Math.Min(1f, eased)) * n;
            int k = Math.Min((int)p, n - 1);
            Vector3 o = DOTween.Lerp(offsets[k], offsets[k + 1], p - k);
            setter(new Vector3(start.x + o.x, start.y + o.y, start.z + o.z));
        }
    }

    // Linear path from the current local position through the points (and back to it when closed).
    // Speed based: the duration given is a speed and the real duration is the path length over it.
    public sealed class PathTweener : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3[] points;
        internal bool closePath;
        private Vector3[] way;
        private float[] distances;

        internal PathTweener(Transform transform, Vector3[] points, float duration)
        {
            this.transform = transform;
            this.points = points;
            this.duration = duration;
        }

        internal override void Begin()
        {
            var list = new List<Vector3>();
            list.Add(transform.localPosition);
            list.AddRange(points);
            if (closePath)
            {
                list.Add(list[0]);
            }
            way = list.ToArray();
            distances = new float[way.Length];
            for (int i = 1; i < way.Length; i++)
            {
                float dx = way[i].x - way[i - 1].x;
                float dy = way[i].y - way[i - 1].y;
                float dz = way[i].z - way[i - 1].z;
                distances[i] = distances[i - 1] + (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            if (speedBased && duration > 0f)
            {
                duration = distances[way.Length - 1] / duration;
            }
        }

        internal override void Set(float eased, int loop)
        {
            float total = distances[way.Length - 1];
            float d = Math.Max(0f, Math.Min(1f, eased)) * total;
            int i = 1;
            while (i < way.Length - 1 && distances[i] < d)
            {
                i++;
            }
            if (way.Length == 1)
            {
                transform.localPosition = way[0];
                return;
            }
            float segment = distances[i] - distances[i - 1];
            float f = segment > 0f ? (d - distances[i - 1]) / segment : 1f;
            transform.localPosition = DOTween.Lerp(way[i - 1], way[i], f);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, Lerp), null);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, endValue, duration, Lerp), null);
        }

        // Kills every tween of that target; complete jumps them to their end first.
        public static int Kill(object targetOrId, bool complete = false)
        {
            // Only a tween's target is compared, by reference, and To always registers a null
            // target. Unlike DOTween, which also matches tweens whose id equals the argument, no
            // id is checked here.
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active && (object)t.target != null && ReferenceEquals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T tween, UnityEngine.Object target) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                UnityHost.AddUpdater(Update);
            }
            tween.target = target;
            tweens.Add(tween);
            if (tween.duration <= 0f && !(tween is PathTweener) && !(tween is ShakeTweener))
            {
                tween.ApplyNow();
            }
            return tween;
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                try
                {
                    t.Step(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        internal static Color2 Lerp(Color2 a, Color2 b, float t)
        {
            return new Color2(Lerp(a.ca, b.ca, t), Lerp(a.cb, b.cb, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // Only paths are speed based in the game.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            // Only PathTweener reads this flag in this stub; tweens made by To still treat their
            // duration as seconds. In DOTween, any tween set as speed based treats its duration as
            // units per second.
            t.speedBased = isSpeedBased;
            return t;
        }

        /// <summary>
        /// This stub ignores lockPosition and lockRotation, so no axis is held fixed along the
        /// path. In DOTween, these constraints stop the locked position or rotation axes from
        /// changing while the path is followed.
        /// </summary>
        public static PathTweener SetOptions(this PathTweener t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.closePath = closePath;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
