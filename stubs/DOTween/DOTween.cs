// Stand-in for the DOTween library (DG.Tweening): DOTween, DOVirtual and the hidden updater that plays tweens each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>The live tweens the updater plays (a sequence's tweens are held by the sequence).</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            DOTweenComponent.Ensure();
            tweens.Add(t);
            return t;
        }

        /// <summary>A tween of one value of target; its start is read when it starts (after its delay).</summary>
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            var t = new Tweener { target = target, duration = duration };
            t.capture = () => start = get();
            t.apply = e => set(lerp(start, end, e));
            t.toFrom = () => { T now = get(); set(end); end = now; };
            return Add(t);
        }

        internal static float Lerp(float a, float b, float e) => a + (b - a) * e;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, Lerp);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, e) => (int)Math.Round(a + (b - a) * (double)e));

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Kills the live tweens whose id equals targetOrId or whose target is it.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))) { t.DoKill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.DoKill(complete);
            return all.Length;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback after delay seconds, of real time when ignoreTimeScale.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(new Tweener { duration = delay, ease = Ease.Linear, ignoreTimeScale = ignoreTimeScale, onComplete = callback });
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden updater: made with the first tween (again after a reset destroyed it), kept across scene loads.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;

        internal static void Ensure()
        {
            if (instance != null) return;
            DOTween.tweens.Clear();
            var go = new GameObject("[DOTween]");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<DOTweenComponent>();
        }

        void Update()
        {
            foreach (var t in DOTween.tweens.ToArray())
            {
                if (t.active && t.TargetGone) t.DoKill(false);
                if (!t.active || !t.isPlaying) continue;
                float dt = t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                // As DOTween's safe mode: a tween whose setter or callback throws is killed, not the frame.
                try { t.Goto(t.position + dt * t.timeScale); }
                catch (Exception e) { Debug.LogWarning("DOTween: a tween was killed after an error: " + e.GetType().Name + ": " + e.Message); t.DoKill(false); }
            }
        }

        void OnDestroy() => DOTween.tweens.Clear();
    }
}
