// Stand-in for UnityEngine.AnimationCurve and Keyframe: a real Hermite curve (Evaluate) serialised with Unity's field names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys are kept sorted by time and are evaluated with cubic Hermite between neighbouring keys,
    /// clamping before the first key and after the last.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inSlope;
        public float outSlope;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            inSlope = inTangent;
            outSlope = outTangent;
        }

        public float inTangent { get { return inSlope; } set { inSlope = value; } }
        public float outTangent { get { return outSlope; } set { outSlope = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            var k = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            m_Curve = k;
        }

        /// <summary>The curve's value at time (clamped outside the keys), cubic Hermite between keys.</summary>
        public float Evaluate(float time)
        {
            var k = m_Curve;
            if (k == null || k.Length == 0) return 0f;
            if (k.Length == 1 || time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (i < k.Length - 2 && time >= k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outSlope) || float.IsInfinity(b.inSlope)) return a.value;
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outSlope + h01 * b.value + h11 * dt * b.inSlope;
        }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }
}
