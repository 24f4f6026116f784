// Stand-in for DOTween (DG.Tweening): each tween moves its value from where it starts to the end
// value over its duration, frame by frame with the named ease, then calls OnComplete once. A tween
// whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub knows only these four eases; DOTween itself offers many more, such as Linear and
    /// the Sine and Elastic families.
    /// </summary>
    public enum Ease { OutQuad, InOutCubic, InOutQuart, InOutQuint }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            Engine.lateFrame += Update;
            Engine.reset += () => running.Clear();
        }

        internal static T Start<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target == null) { running.Remove(t); continue; }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(Eased(t.ease, k));
                if (k < 1f) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        static float Eased(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InOutCubic: return InOut(k, 3);
                case Ease.InOutQuart: return InOut(k, 4);
                case Ease.InOutQuint: return InOut(k, 5);
                default: return 1 - (1 - k) * (1 - k);
            }
        }

        static float InOut(float k, float power)
        {
            return k < 0.5f ? Mathf.Pow(2 * k, power) / 2 : 1 - Mathf.Pow(2 - 2 * k, power) / 2;
        }
    }

    public class Tweener : Tween
    {
        internal static Tweener Make(UnityEngine.Object target, float duration, Action<float> apply)
        {
            return Start(new Tweener { target = target, duration = duration, apply = apply });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return Tweener.Make(target, duration, k => target.alpha = from + (endValue - from) * k);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return Tweener.Make(target, duration, k => target.localScale = from + (endValue - from) * k);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = target.localScale.y;
            return Tweener.Make(target, duration, k => target.localScale = new Vector3(target.localScale.x, from + (endValue - from) * k, target.localScale.z));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float from = target.anchoredPosition.y;
            return Tweener.Make(target, duration, k => target.anchoredPosition = new Vector2(target.anchoredPosition.x, from + (endValue - from) * k));
        }
    }
}
