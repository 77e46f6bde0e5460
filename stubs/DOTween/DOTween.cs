// Small working replacement of the tween library (DG.Tweening): only the members that the project
// calls, doing real timed tweens. A tween plays as soon as it is made and advances each engine frame
// by Time.deltaTime, or by Time.unscaledDeltaTime after SetUpdate(true). It takes its start value when
// it starts (after its delay, or when its sequence reaches it), ends exactly on its end value and then
// calls its OnComplete once. The tweens are updated by a behaviour that this library adds to the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public enum Ease
    {
        OutQuad, InOutQuad, InBounce, OutBounce
    }

    public abstract class Tween
    {
        internal bool isIndependentUpdate;
        internal float delay;
        internal TweenCallback onComplete;
        internal bool isDone;
        internal readonly object target;

        protected Tween(object target)
        {
            this.target = target;
            DOTweenComponent.Playing.tweens.Add(this);
        }

        /// <summary>Plays seconds more; returns the time left over once it has ended, or -1 while it plays.</summary>
        internal float Advance(float seconds)
        {
            if (delay > 0f)
            {
                delay -= seconds;
                if (delay > 0f)
                    return -1f;
                seconds = -delay;
                delay = 0f;
            }
            float left = Play(seconds);
            if (left >= 0f)
            {
                isDone = true;
                onComplete?.Invoke();
            }
            return left;
        }

        protected abstract float Play(float seconds);
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Func<Action<float>> start;
        private Action<float> apply;
        private float elapsed;
        internal Ease ease;

        /// <summary>start reads the start value when the tween starts, and gives what sets the value at a given eased progress.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> start) : base(target)
        {
            this.duration = duration;
            this.start = start;
        }

        protected override float Play(float seconds)
        {
            if (apply == null)
                apply = start();
            elapsed += seconds;
            if (elapsed < duration)
            {
                apply(Evaluate(ease, elapsed / duration));
                return -1f;
            }
            apply(1f);
            return elapsed - duration;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBounce:
                    return 1f - Bounce(1f - t);
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    /// <summary>Plays its parts one after another: tweens, intervals and callbacks.</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private int current;

        internal Sequence() : base(null)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTweenComponent.Playing.tweens.Remove(tween);
            parts.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(null, interval, () => t => { }));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tweener(null, 0f, () => t => { }).OnComplete(callback));
        }

        protected override float Play(float seconds)
        {
            for (; current < parts.Count; current++)
            {
                seconds = parts[current].Advance(seconds);
                if (seconds < 0f)
                    return -1f;
            }
            return seconds;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return t => setter(Lerp(from, endValue, t));
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static float Lerp(float from, float to, float t)
        {
            return t >= 1f ? to : from + (to - from) * t;
        }

        internal static Vector2 Lerp(Vector2 from, Vector2 to, float t)
        {
            return new Vector2(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t));
        }

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>With true, the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.isIndependentUpdate = isIndependentUpdate;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>Stops the tween; with complete, first brings it to its end, OnComplete included. A null tween is left alone.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null)
                return;
            if (complete && !tween.isDone)
                tween.Advance(float.PositiveInfinity);
            tween.isDone = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = DOTween.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = DOTween.Lerp(from, Vector3.one * endValue, t);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return t => target.localPosition = target.localPosition with { y = DOTween.Lerp(from, endValue, t) };
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation, to = Quaternion.Euler(endValue);
                return t => target.localRotation = t >= 1f ? to : Quaternion.Lerp(from, to, t);
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.sizeDelta;
                return t => target.sizeDelta = DOTween.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return t => target.anchoredPosition = DOTween.Lerp(from, endValue, t);
            });
        }

        /// <summary>Kills the tweens of this target; with complete, brings them to their end first.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            foreach (Tween tween in DOTweenComponent.Playing.tweens.ToArray())
            {
                if (tween.target == target)
                    tween.Kill(complete);
            }
        }
    }

    /// <summary>The behaviour that plays the tweens, one a frame, on its scene.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent playing;
        internal readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The current scene's player; a scene that was replaced took its player and tweens with it.</summary>
        internal static DOTweenComponent Playing
        {
            get
            {
                if (playing == null || !playing.gameObject.activeInHierarchy)
                    playing = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                return playing;
            }
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.isDone)
                    tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(tween => tween.isDone);
        }
    }
}
