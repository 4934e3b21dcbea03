// Stand-in for DOTween (DG.Tweening): a tween moves its value linearly from where it is to the end
// value over its duration as frames run, and ends exactly on the end value.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T new_value);

    public class Tween
    {
        internal Object target;
        internal DOSetter<float> setter;
        internal float startValue, endValue, duration, elapsed;
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new();

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float end_value, float duration) => Add(null, getter, setter, end_value, duration);

        internal static Tween Add(Object target, DOGetter<float> getter, DOSetter<float> setter, float end_value, float duration)
        {
            Tween tween = new Tween { target = target, setter = setter, startValue = getter(), endValue = end_value, duration = duration };
            _tweens.Add(tween);
            return tween;
        }

        internal static void Update(float delta_time)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                tween.elapsed += delta_time;
                float progress = tween.duration <= 0 ? 1f : Mathf.Min(tween.elapsed / tween.duration, 1f);
                // A tween whose target was destroyed is killed, as DOTween's safe mode does.
                if (!ReferenceEquals(tween.target, null) && !tween.target) { progress = 1f; }
                else { tween.setter(progress >= 1f ? tween.endValue : tween.startValue + (tween.endValue - tween.startValue) * progress); }
                if (progress >= 1f) { _tweens.Remove(tween); }
            }
        }

        internal static void Clear() => _tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float end_value, float duration) =>
            DOTween.Add(target, () => target.position.y, y => target.position.y = y, end_value, duration);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Curves are not evaluated here: every tween is linear.</summary>
        public static T SetEase<T>(this T tween, AnimationCurve curve) where T : Tween => tween;
    }
}
