// Stand-in for DOTween (DG.Tweening): tweens driven by the player loop (DOScale, DOFillAmount, SetEase, DOKill, AsyncWaitForCompletion).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InSine,
        InOutSine
    }

    /// <summary>The running tweens, advanced by game time each frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.AddUpdateHook(Update);
            EngineLoop.OnReset += Tweens.Clear;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tween.startFrame = Time.frameCount + 1;
            Tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target)
        {
            foreach (var t in Tweens.FindAll(t => ReferenceEquals(t.target, target))) t.Kill();
        }

        private static void Update()
        {
            // a tween starts playing on the frame after it was made
            foreach (var t in Tweens.ToArray())
                if (Time.frameCount >= t.startFrame) t.Tick(Time.deltaTime);
            Tweens.RemoveAll(t => !t.active);
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true;
        internal int startFrame;
        private float _elapsed;
        private TaskCompletionSource<bool> _done;

        /// <summary>Applies the eased progress 0..1.</summary>
        internal abstract void Apply(float t);

        internal void Tick(float deltaTime)
        {
            if (!active) return;
            // a tween whose target was destroyed is killed, as DOTween's safe mode does
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            _elapsed += deltaTime;
            bool finished = _elapsed >= duration - 1e-4f;
            Apply(Evaluate(finished ? 1f : _elapsed / duration));
            if (finished) Kill();
        }

        private float Evaluate(float t) => ease switch
        {
            Ease.InSine => 1f - Mathf.Cos(t * Mathf.PI / 2f),
            Ease.InOutSine => -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f,
            _ => 1f - (1f - t) * (1f - t)
        };

        /// <summary>Stops the tween where it is.</summary>
        internal void Kill()
        {
            if (!active) return;
            active = false;
            _done?.TrySetResult(true);
        }

        internal Task WhenDone()
        {
            _done ??= new TaskCompletionSource<bool>();
            if (!active) _done.TrySetResult(true);
            return _done.Task;
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> _apply;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            _apply = apply;
        }

        internal override void Apply(float t) => _apply(t);
    }

    /// <summary>
    /// Empty here and not a Tween, so nothing can be chained or played; DOTween's Sequence is a
    /// tween that plays other tweens in order.
    /// </summary>
    public sealed class Sequence
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            // The start scale is read when the tween is made, a frame before it begins playing;
            // DOTween reads it when the tween starts.
            var from = target.localScale;
            var to = new Vector3(endValue, endValue, endValue);
            return DOTween.Add(new Tweener(target, duration, t => target.localScale = Vector3.Lerp(from, to, t)));
        }

        /// <summary>Kills the tweens of this target.</summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // As with DOScale, the start fill is taken when the tween is made, not when it starts.
            var from = target.fillAmount;
            return DOTween.Add(new Tweener(target, duration, t => target.fillAmount = Mathf.LerpUnclamped(from, endValue, t)));
        }
    }

    public static class DOTweenModuleUnityVersion
    {
        /// <summary>A task that ends when the tween completes or is killed.</summary>
        public static Task AsyncWaitForCompletion(this Tween t) => t.WhenDone();
    }
}
