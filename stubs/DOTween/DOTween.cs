// Stand-in for DOTween (DG.Tweening): tweens stepped once per frame by the engine's player loop through a hidden
// MonoBehaviour on a "[DOTween]" GameObject (as DOTween does); each reaches its end value and calls OnUpdate and
// OnComplete. Only what this project calls: DOTween.To/Clear, the shortcut tweens, ease/delay/relative/from.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad
    }

    /// <summary>
    /// A running tween: delay, duration, ease, callbacks. Killed when complete.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal bool relative;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        /// <summary>Reads the start value (and makes a relative end absolute).</summary>
        internal abstract void Startup();

        /// <summary>Writes the value at eased position k (0 = start, 1 = end).</summary>
        internal abstract void Apply(float k);

        internal float Eased(float t)
        {
            if (easeCurve != null)
                return easeCurve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case Ease.OutSine:
                    return Mathf.Sin(t * Mathf.PI * 0.5f);
                default:
                    return -t * (t - 2f);
            }
        }

        internal void Step(float dt)
        {
            if (killed || complete)
                return;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            Apply(Eased(duration > 0 ? elapsed / duration : 1f));
            if (onUpdate != null)
                onUpdate();
        }

        /// <summary>
        /// Jumps to the end, calls OnUpdate and OnComplete, and kills the tween.
        /// </summary>
        internal void Complete()
        {
            if (killed || complete)
                return;
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = duration;
            Apply(easeCurve != null ? easeCurve.Evaluate(1f) : 1f);
            complete = true;
            if (onUpdate != null)
                onUpdate();
            if (onComplete != null)
                onComplete();
            killed = true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            _tweens.Add(t);
            DOTweenComponent.Ensure();
            return t;
        }

        internal static void Update(float dt)
        {
            if (_tweens.Count == 0)
                return;
            foreach (var t in _tweens.ToArray())
                t.Step(dt);
            _tweens.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in _tweens.ToArray())
            {
                if (t.killed || !Equals(t.target, target))
                    continue;
                if (complete)
                    t.Complete();
                t.killed = true;
                n++;
            }
            _tweens.RemoveAll(t => t.killed);
            return n;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                (a, b, k) => a + (b - a) * k, (a, b) => a + b));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration,
                (a, b, k) => a + (b - a) * k, (a, b) => a + b));
        }

        /// <summary>
        /// Kills every tween without calling its callbacks.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (var t in _tweens)
                t.killed = true;
            _tweens.Clear();
        }
    }

    /// <summary>
    /// The hidden behaviour that steps the tweens each frame.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent _inst;

        internal static void Ensure()
        {
            if (_inst != null)
                return;
            var go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            _inst = go.AddComponent<DOTweenComponent>();
        }

        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    /// <summary>
    /// Waits in a coroutine until the tween is complete or killed.
    /// </summary>
    internal class WaitForTween : CustomYieldInstruction
    {
        readonly Tween _t;

        internal WaitForTween(Tween t)
        {
            _t = t;
        }

        public override bool keepWaiting
        {
            get { return !_t.killed && !_t.complete; }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.easeCurve = null;
            return t;
        }

        /// <summary>
        /// Eases by the curve (evaluated over 0..1).
        /// </summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.easeCurve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
                t.delay = delay;
            return t;
        }

        /// <summary>
        /// The end value is added to the start value.
        /// </summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (!t.started)
                t.relative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>
        /// Turns the tween around: the target jumps to the given end value now and tweens back to the value it had.
        /// </summary>
        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t) where TPlugOptions : struct
        {
            t.MakeFrom();
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Sends the target back to the start value; the tween stops.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t.started)
                t.Apply(0f);
            t.elapsed = 0;
            t.killed = true;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(t);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// A tween of one value read by a getter and written by a setter.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> _getter;
        readonly DOSetter<T1> _setter;
        readonly System.Func<T1, T1, float, T1> _lerp;
        readonly System.Func<T1, T1, T1> _add;
        T1 _start;
        T1 _end;
        bool _from;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration,
            System.Func<T1, T1, float, T1> lerp, System.Func<T1, T1, T1> add)
        {
            _getter = getter;
            _setter = setter;
            _end = endValue;
            this.duration = duration;
            _lerp = lerp;
            _add = add;
        }

        internal void MakeFrom()
        {
            if (started || _from)
                return;
            _from = true;
            T1 current = _getter();
            T1 fromValue = relative ? _add(current, _end) : _end;
            _end = current;
            _start = fromValue;
            _setter(fromValue);
        }

        internal override void Startup()
        {
            if (_from)
                return;
            _start = _getter();
            if (relative)
                _end = _add(_start, _end);
        }

        internal override void Apply(float k)
        {
            _setter(_lerp(_start, _end, k));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }
}
