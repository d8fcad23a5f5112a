// Stand-in for DOTween (DG.Tweening): the tweens this project calls, advanced each frame by a
// runner object of its own. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutCubic, InCubic }

    public delegate void TweenCallback();

    public class Tween
    {
        internal readonly Object target;
        internal float delay;
        internal bool ignoreTimeScale;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;

        /// <summary>start reads the start value when the delay is over and returns the setter for progress 0 to 1.</summary>
        internal Tween(Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            Runner.Tweens.Add(this);
        }

        /// <summary>False once it has completed, or its target is gone.</summary>
        internal bool Tick()
        {
            if (target is not null && !target)
                return false;
            elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay)
                return true;
            apply ??= start();
            var t = duration > 0 ? Mathf.Clamp01((elapsed - delay) / duration) : 1;
            var u = 1 - t;
            apply(ease == Ease.InCubic ? t * t * t : ease == Ease.OutCubic ? 1 - u * u * u : 1 - u * u);
            if (t < 1)
                return true;
            onComplete?.Invoke();
            return false;
        }
    }

    class Runner : MonoBehaviour
    {
        static Runner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static List<Tween> Tweens
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Runner>();
                }
                return instance.tweens;
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (tweens.Contains(tween) && !tween.Tick())
                    tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOColor(this Camera target, Color endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                var from = target.backgroundColor;
                return t => target.backgroundColor = Color.LerpUnclamped(from, endValue, t);
            });

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                var from = target.color.a;
                return t => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * t);
            });

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                var from = target.position.y;
                return t => target.position = new Vector3(target.position.x, from + (endValue - from) * t, target.position.z);
            });

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tween(target, duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = from + (endValue - from) * t;
            });

        /// <summary>Stops that target's tweens where they are.</summary>
        public static int DOKill(this Component target) => Runner.Tweens.RemoveAll(tween => ReferenceEquals(tween.target, target));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Tween(null, 0, () => t => { }) { delay = delay, onComplete = callback, ignoreTimeScale = ignoreTimeScale };
    }
}
