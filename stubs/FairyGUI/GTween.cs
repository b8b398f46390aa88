// Stand-in for FairyGUI (GTween/GTweener): value tweens stepped each frame by the Timers engine; a tween bound to a
// GObject property (TweenMoveX/Y) writes it every step and reaches the end value when its time is up.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Only Linear and QuadOut exist here, while FairyGUI's EaseType has many more curves, such as
    /// sine, cubic and elastic.
    /// </summary>
    public enum EaseType
    {
        Linear,
        QuadOut
    }

    public static class GTween
    {
        static readonly List<GTweener> _active = new List<GTweener>();

        /// <summary>
        /// This is internal and takes floats only, whereas FairyGUI's GTween.To is public and has
        /// overloads for vectors and colours.
        /// </summary>
        internal static GTweener To(float start, float end, float duration)
        {
            var t = new GTweener(start, end, duration);
            _active.Add(t);
            TimersEngine.Ensure();
            return t;
        }

        /// <summary>
        /// Kills every tween whose target is this object (without completing it).
        /// </summary>
        public static void Kill(object target)
        {
            foreach (var t in _active.ToArray())
                if (t.target == target)
                    t.Kill();
        }

        internal static void Update(float dt)
        {
            if (_active.Count == 0)
                return;
            foreach (var t in _active.ToArray())
                t.Step(dt);
            _active.RemoveAll(t => t._killed);
        }
    }

    public class GTweener
    {
        readonly float _start;
        readonly float _end;
        readonly float _duration;
        float _delay;
        float _elapsed;
        int _repeat;
        EaseType _ease = EaseType.QuadOut;
        TweenPropType _prop;
        internal bool _killed;

        internal GTweener(float start, float end, float duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        public object target { get; private set; }

        internal GTweener SetTarget(object value, TweenPropType prop)
        {
            target = value;
            _prop = prop;
            return this;
        }

        public GTweener SetEase(EaseType value)
        {
            _ease = value;
            return this;
        }

        public GTweener SetDelay(float value)
        {
            _delay = value;
            return this;
        }

        /// <summary>
        /// Extra plays after the first (-1 repeats until killed).
        /// </summary>
        public GTweener SetRepeat(int times)
        {
            _repeat = times;
            return this;
        }

        /// <summary>
        /// Stops the tween where it is.
        /// </summary>
        public void Kill()
        {
            // FairyGUI's Kill takes a complete flag that can jump to the end value first; this one
            // only stops the tween.
            _killed = true;
        }

        internal void Step(float dt)
        {
            if (_killed)
                return;
            if (_delay > 0)
            {
                _delay -= dt;
                if (_delay > 0)
                    return;
                dt = -_delay;
                _delay = 0;
            }
            _elapsed += dt;
            bool done = false;
            if (_elapsed >= _duration)
            {
                if (_repeat != 0)
                {
                    if (_repeat > 0)
                        _repeat--;
                    _elapsed = _duration > 0 ? _elapsed % _duration : 0;
                }
                else
                {
                    _elapsed = _duration;
                    done = true;
                }
            }
            float t = _duration > 0 ? _elapsed / _duration : 1f;
            if (done)
                t = 1f;
            float k = _ease == EaseType.Linear ? t : 1f - (1f - t) * (1f - t);
            Apply(_start + (_end - _start) * k);
            if (done)
                _killed = true;
        }

        void Apply(float v)
        {
            // Only X and Y are written here, unlike FairyGUI, so a tween on any other property
            // steps without changing anything.
            var obj = target as GObject;
            if (obj == null || obj._disposed)
                return;
            switch (_prop)
            {
                case TweenPropType.X:
                    obj.x = v;
                    break;
                case TweenPropType.Y:
                    obj.y = v;
                    break;
            }
        }
    }
}
