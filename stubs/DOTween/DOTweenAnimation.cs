// Stand-in for the DOTween library's animation component (DG.Tweening.DOTweenAnimation), set up as its inspector would.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Scale }
}

namespace DG.Tweening
{
    /// <summary>
    /// Tweens its own object's position, local position or scale to endValueV3. The tween is made when it is
    /// played, with the delay, duration and end value of that moment; its start value is read at its first play
    /// (at Awake for isFrom, which then jumps to endValueV3 and tweens back).
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1;
        public float delay;
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isFrom;
        public bool autoPlay = true;

        static readonly List<DOTweenAnimation> awake = new List<DOTweenAnimation>();
        Tween tween;
        Vector3 startValue;
        bool hasStart, complete;

        Vector3 Value
        {
            get
            {
                return animationType == DOTweenAnimationType.Move ? transform.position
                    : animationType == DOTweenAnimationType.LocalMove ? transform.localPosition : transform.localScale;
            }
            set
            {
                if (animationType == DOTweenAnimationType.Move) transform.position = value;
                else if (animationType == DOTweenAnimationType.LocalMove) transform.localPosition = value;
                else if (animationType == DOTweenAnimationType.Scale) transform.localScale = value;
            }
        }

        void Awake()
        {
            awake.RemoveAll(a => a == null);
            awake.Add(this);
            if (isFrom) { startValue = Value; hasStart = true; Value = endValueV3; }
        }

        void Start() { if (autoPlay) DOPlay(); }

        void OnDestroy() => awake.Remove(this);

        /// <summary>Plays (or resumes) the tween; a finished one stays finished until rewound or restarted.</summary>
        public void DOPlay()
        {
            if (tween.IsActive()) tween.Play();
            else if (!complete) MakeTween();
        }

        public void DORestart() => MakeTween();

        /// <summary>Back to where the tween starts (if it ever started), paused.</summary>
        public void DORewind()
        {
            tween.Kill();
            complete = false;
            if (hasStart) Value = isFrom ? endValueV3 : startValue;
        }

        public void DOPlayAllById(string id) { foreach (var a in WithId(id)) a.DOPlay(); }
        public void DORestartAllById(string id) { foreach (var a in WithId(id)) a.DORestart(); }

        static List<DOTweenAnimation> WithId(string id) => awake.FindAll(a => a != null && a.id == id);

        void MakeTween()
        {
            tween.Kill();
            if (!hasStart) { startValue = Value; hasStart = true; }
            Value = isFrom ? endValueV3 : startValue;
            complete = false;
            tween = DOTween.Make(transform, () => Value, v => Value = v, isFrom ? startValue : endValueV3, duration, Vector3.LerpUnclamped)
                .SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetId(id).OnComplete(() => complete = true);
        }
    }
}
