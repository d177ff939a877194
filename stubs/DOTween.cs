// Plain stand-in for DOTween (DG.Tweening), written from what the scripts call: DOTween.To, the tween settings
// and callbacks, and the shortcuts on transforms, rect transforms, graphics and canvas groups. Tweens step once a
// frame from Engine.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear = 1, OutQuad = 6 }

    public class Tween
    {
        internal readonly Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay;
        /// <summary>
        /// Tweens start with a linear ease in this stub; DOTween's default ease is OutQuad, so a
        /// tween with no SetEase moves evenly here but eases out in DOTween.
        /// </summary>
        Ease ease = Ease.Linear;
        TweenCallback onStart, onUpdate, onComplete;
        double elapsed;

        internal Tween(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            hasTarget = (object)target != null;
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnStart(TweenCallback action) { onStart = action; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Returns true once the tween is over: landed on its end value, or dropped with its destroyed target.
        internal bool Step(float dt)
        {
            if (hasTarget && !target) return true;
            elapsed += dt;
            if (elapsed < delay - 1e-6) return false;
            if (apply == null)
            {
                Call(onStart);
                apply = begin();
            }
            double played = elapsed - delay;
            float t = duration <= 0 || played >= duration - 1e-6 ? 1f : (float)(played / duration);
            apply(ease == Ease.OutQuad ? t * (2 - t) : t);
            Call(onUpdate);
            if (t < 1f) return false;
            Call(onComplete);
            return true;
        }

        static void Call(TweenCallback callback)
        {
            if (callback != null) Engine.Guard(() => callback());
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tween(null, duration, () => { float from = getter(); return k => setter(from + (endValue - from) * k); });

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tween(null, duration, () => { int from = getter(); return k => setter(Mathf.RoundToInt(from + (endValue - from) * k)); });

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToList())
                if (tweens.Contains(t) && t.Step(dt)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Move(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new Tween(target, duration, () => { Vector3 from = get(); return k => set(Vector3.Lerp(from, end, k)); });

        static Tween Fade(Object target, Func<float> get, Action<float> set, float end, float duration) =>
            new Tween(target, duration, () => { float from = get(); return k => set(from + (end - from) * k); });

        static Tween Turn(Transform target, Func<Quaternion> get, Action<Quaternion> set, Quaternion end, float duration) =>
            new Tween(target, duration, () =>
            {
                Quaternion from = get();
                float sign = from.x * end.x + from.y * end.y + from.z * end.z + from.w * end.w < 0 ? -1 : 1;
                return k =>
                {
                    var q = new Quaternion(from.x + (sign * end.x - from.x) * k, from.y + (sign * end.y - from.y) * k,
                        from.z + (sign * end.z - from.z) * k, from.w + (sign * end.w - from.w) * k);
                    float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                    set(k >= 1 ? end : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m));
                };
            });

        /// <summary>
        /// The snapping argument is ignored in this stub, while DOTween rounds the moved values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Move(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            Move(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Turn(target, () => target.rotation, q => target.rotation = q, endValue, duration);

        public static Tween DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Turn(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);

        // Swings the scale about where it started, dying down, and ends there.
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) =>
            new Tween(target, duration, () =>
            {
                Vector3 from = target.localScale;
                // The elasticity argument is ignored in this stub, while DOTween uses it to set
                // how far the scale swings back past its start.
                return k => target.localScale = k >= 1 ? from : from + punch * (Mathf.Sin(k * vibrato * Mathf.PI) * (1 - k));
            });

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            Move(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Fade(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Fade(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);

        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            Fade(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                Color from = target.color;
                return k => target.color = new Color(from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                    from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k);
            });

        // Ends the target's tweens where they stand, without their callbacks.
        public static int DOKill(this Component target) => DOTween.tweens.RemoveAll(t => (object)t.target == target);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            Fade(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }
}
