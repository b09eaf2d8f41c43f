// Stands in for DOTween (Demigiant's tween engine, namespaces DG.Tweening, .Core, .Plugins.Options): float
// tweens by getter/setter, Transform.DOPunchScale, eases, update/complete callbacks and Kill. Tweens advance
// when the frame loop calls DOTween.Tick once a frame (between Update and LateUpdate).
using System;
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
        InOutSine,
        OutQuad
    }

    public abstract class Tween
    {
        internal readonly float duration;
        internal float elapsed;
        internal bool active = true;
        internal Ease easeType = Ease.OutQuad; // DOTween's default ease
        internal TweenCallback onUpdate, onComplete;
        private readonly Action startup;
        private readonly Action<float> apply;
        private bool started;

        /// <param name="startup">reads the start value, on the first update as DOTween does</param>
        /// <param name="apply">sets the value for a time from the start (0..duration)</param>
        internal Tween(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.live.Add(this);
        }

        /// <summary>The eased share (0..1) of a span of length d after time t.</summary>
        internal float Evaluate(float t, float d)
        {
            float p = d <= 0 ? 1 : Math.Min(t / d, 1);
            switch (easeType)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1 - (float)Math.Cos(p * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
                default: return -p * (p - 2);
            }
        }

        /// <summary>Moves to a time, calls OnUpdate, and at the end OnComplete, then the tween is killed.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed = Math.Min(time, duration);
            apply(elapsed);
            onUpdate?.Invoke();
            if (elapsed >= duration)
            {
                onComplete?.Invoke();
                Remove();
            }
        }

        internal void Remove()
        {
            active = false;
            DOTween.live.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration, Action startup, Action<float> apply) : base(duration, startup, apply)
        {
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();

        /// <summary>Tweens a float from its value when the tween starts to endValue over duration seconds.</summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            TweenerCore<float, float, FloatOptions> t = null;
            t = new TweenerCore<float, float, FloatOptions>(duration, () => start = getter(),
                time => setter(start + (endValue - start) * t.Evaluate(time, duration)));
            return t;
        }

        /// <summary>Host hook: advances every live tween by dt seconds; tweens made meanwhile start next time.</summary>
        public static void Tick(float dt)
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.active) t.Goto(t.elapsed + dt);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>The overshoot only shapes Back/Elastic/Flash eases, which the game does not use.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t.SetEase(ease);
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first jumps to the end (OnUpdate, OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete) t.Goto(t.duration);
            t.Remove();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shakes the scale by punch and back, as DOTween's punch: vibrato * duration segments (at least 2),
        /// each longer than the last, going to start + punch, then alternately back past the start (times
        /// elasticity) and forth with a strength falling to 0; it ends on the start scale. Each segment is eased.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            elasticity = Math.Clamp(elasticity, 0f, 1f);
            Vector3[] to = new Vector3[n];
            float[] spans = new float[n];
            for (int i = 0; i < n; i++)
            {
                spans[i] = duration * (i + 1) / (n * (n + 1) / 2f);
                float strength = 1 - i / (float)n;
                to[i] = i == n - 1 ? Vector3.zero : i == 0 ? punch : punch * (i % 2 != 0 ? -strength * elasticity : strength);
            }
            Vector3 start = Vector3.zero;
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = null;
            t = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(duration, () => start = target.localScale, time =>
            {
                if (time >= duration)
                {
                    target.localScale = start;
                    return;
                }
                int i = 0;
                while (i < n - 1 && time >= spans[i]) time -= spans[i++];
                Vector3 from = i == 0 ? Vector3.zero : to[i - 1];
                target.localScale = start + from + (to[i] - from) * t.Evaluate(time, spans[i]);
            });
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of a T1 value through T2 end values.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        internal TweenerCore(float duration, Action startup, Action<float> apply) : base(duration, startup, apply)
        {
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
    }

    public struct FloatOptions : IPlugOptions
    {
    }

    public struct Vector3ArrayOptions : IPlugOptions
    {
    }
}
