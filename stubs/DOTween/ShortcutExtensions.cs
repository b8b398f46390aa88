// Stand-in for DOTween (shortcut extensions): DOMoveZ, DOAnchorPosX on a RectTransform, DOLocalMove, DORotate, DOLocalRotate, DOScale on Transform,
// DOFade on a RawImage, DOKill on a component — each a tween of the component's value, targeted at the component.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(getter, setter, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
            t.target = target;
            return DOTween.Add(t);
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
            t.target = target;
            return DOTween.Add(t);
        }

        /// <summary>
        /// Euler angles, each axis turning the short way round (a relative end turns by exactly that much).
        /// </summary>
        static TweenerCore<Vector3, Vector3, VectorOptions> Euler(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = null;
            t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, end, duration,
                (a, b, k) =>
                {
                    if (t.relative)
                        return a + (b - a) * k;
                    return new Vector3(a.x + ShortAngle(a.x, b.x) * k, a.y + ShortAngle(a.y, b.y) * k, a.z + ShortAngle(a.z, b.z) * k);
                },
                (a, b) => a + b);
            t.target = target;
            return DOTween.Add(t);
        }

        static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>
        /// snapping is ignored here and in DOMoveZ and DOLocalMove. DOTween rounds the values to
        /// whole numbers when it is true.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.x, v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.z, v => { var p = target.position; p.z = v; target.position = p; }, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Euler(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Euler(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Vec3(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Kills the tweens targeting this component (completing them first when complete is true).
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this RawImage target, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(() => target.color.a,
                v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration,
                (a, b, k) => a + (b - a) * k, (a, b) => a + b);
            t.target = target;
            return DOTween.Add(t);
        }
    }
}
