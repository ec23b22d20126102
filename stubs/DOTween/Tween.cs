// Stand-in for the DOTween library (DG.Tweening): tweens, sequences, easing and their settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

// Imported by the scripts; nothing in them is used.
namespace DG.Tweening.Core.Easing { }
namespace DG.Tweening.Plugins { }
namespace DG.Tweening.Plugins.Core { }
namespace DG.Tweening.Plugins.Core.PathCore { }
namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// This stub has only these eases, while DOTween's Ease enum has many more curves and begins
    /// with an Unset value, so the numbers behind these names differ from DOTween's.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InCubic, InExpo, OutExpo, InOutExpo, InOutCirc, OutElastic, InBack, OutBack }
    /// <summary>
    /// Incremental is missing here, while DOTween offers it as a third loop type that adds each
    /// cycle's change onto the last.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    /// <summary>A tween: played by DOTween's hidden updater (or by its sequence), position = time since play.</summary>
    public abstract class Tween
    {
        public float timeScale = 1;
        internal object id, target;
        internal float duration, delay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale, autoKill = true, active = true, isPlaying = true, started, completed;
        internal TweenCallback onComplete, onUpdate;
        internal TweenCallback<int> onWaypointChange;

        internal float FullDuration => delay + duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal abstract void Goto(float pos);
        internal virtual void ShowStart() { }

        protected void Finish()
        {
            completed = true;
            isPlaying = false;
            if (autoKill) DoKill(false);
            onComplete?.Invoke();
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0) Goto(FullDuration);
            active = false;
            isPlaying = false;
            DOTween.tweens.Remove(this);
        }

        internal void Rewind()
        {
            position = 0;
            completed = false;
            isPlaying = false;
            if (started) ShowStart();
        }
    }

    /// <summary>Tweens one value: capture reads its start, apply sets it for an eased fraction.</summary>
    public class Tweener : Tween
    {
        internal Action capture, toFrom;
        internal Action<float> apply;

        internal override void Goto(float pos)
        {
            position = pos;
            if (TargetGone) { DoKill(false); return; }
            if (pos < delay) return;
            if (!started) { started = true; capture?.Invoke(); }
            float t = pos - delay;
            bool end = loops >= 0 && t >= duration * loops;
            int loop = end ? loops - 1 : duration > 0 ? (int)(t / duration) : 0;
            float f = end || duration <= 0 ? 1 : (t - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            apply?.Invoke(Easing.Evaluate(ease, f));
            onUpdate?.Invoke();
            if (end) Finish();
        }

        internal override void ShowStart() => apply?.Invoke(Easing.Evaluate(ease, 0));
    }

    /// <summary>Plays its tweens one after another; they are driven by it, not by the updater.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();

        internal Sequence() { ease = Ease.Linear; }

        internal override void Goto(float pos)
        {
            position = pos;
            if (pos < delay) return;
            started = true;
            float t = pos - delay;
            foreach (var (tween, at) in items.ToArray())
                if (tween.active && t >= at) tween.Goto(t - at);
            onUpdate?.Invoke();
            if (t >= duration) Finish();
        }
    }

    /// <summary>The easing curves, from their formulas: fraction of time in, fraction of change out.</summary>
    internal static class Easing
    {
        const double Back = 1.70158, Back1 = Back + 1;

        internal static float Evaluate(Ease ease, float f)
        {
            double x = f;
            switch (ease)
            {
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.OutQuad: return (float)(x * (2 - x));
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.InExpo: return x <= 0 ? 0 : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x <= 0 || x >= 1) return f;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, 10 - 20 * x)) / 2);
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(2 - 2 * x, 2)) + 1) / 2);
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return f;
                    return (float)(Math.Pow(2, -10 * x) * Math.Sin((10 * x - 0.75) * 2 * Math.PI / 3) + 1);
                case Ease.InBack: return (float)(Back1 * x * x * x - Back * x * x);
                case Ease.OutBack: return (float)(1 + Back1 * Math.Pow(x - 1, 3) + Back * Math.Pow(x - 1, 2));
                default: return f;
            }
        }
    }

    /// <summary>Settings, chained as the scripts do: tween.SetEase(..).SetDelay(..).OnComplete(..).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypointChange = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Jumps to the given end value at once and tweens back to the value it had.</summary>
        public static Tweener From(this Tweener t) { t.toFrom?.Invoke(); return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.items.Add((t, s.duration));
            s.duration += t.FullDuration;
            return s;
        }
    }

    /// <summary>Control calls; like DOTween's they are safe on a null or killed tween.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.completed) t.isPlaying = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.isPlaying = false; return t; }
        /// <summary>
        /// A null tween throws a NullReferenceException here because t.isPlaying is read before any
        /// check, unlike DOTween, which checks for null in TogglePause and returns without
        /// throwing.
        /// </summary>
        public static void TogglePause(this Tween t) { if (t.isPlaying) t.Pause(); else t.Play(); }
        public static bool IsActive(this Tween t) => t != null && t.active;
    }
}
