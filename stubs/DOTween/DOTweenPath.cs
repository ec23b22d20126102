// Stand-in for the DOTween library's path component (DG.Tweening.DOTweenPath), set up as its inspector would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    /// <summary>
    /// Moves its own object from where it is at Awake through the waypoints wps (world positions, or local ones
    /// when isLocal), in straight lines at an even speed, over duration. Waypoint 0 is the start point, wps[i] is
    /// waypoint i + 1; the tween's OnWaypointChange hears each as it is reached. onComplete fires at the end.
    /// </summary>
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.Linear;
        public int loops = 1;
        public LoopType loopType;
        public bool isLocal;
        public bool autoPlay = true;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onComplete = new UnityEvent();
        public Tween tween;

        int waypoint = -1;

        void Awake()
        {
            var points = new List<Vector3> { isLocal ? transform.localPosition : transform.position };
            points.AddRange(wps);
            var at = new float[points.Count];
            for (int i = 1; i < points.Count; i++) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);

            var t = new Tweener { target = transform, duration = duration, isPlaying = false, autoKill = false };
            t.apply = e =>
            {
                float d = Mathf.Clamp01(e) * at[at.Length - 1];
                int i = 1;
                while (i < points.Count - 1 && at[i] < d) i++;
                Vector3 p = Vector3.LerpUnclamped(points[i - 1], points[i], at[i] > at[i - 1] ? (d - at[i - 1]) / (at[i] - at[i - 1]) : 1);
                if (isLocal) transform.localPosition = p; else transform.position = p;
                if (t.isPlaying) ReachWaypoints(System.Array.FindLastIndex(at, a => a <= d));
            };
            tween = DOTween.Add(t).SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).OnComplete(() => onComplete.Invoke());
        }

        void ReachWaypoints(int reached)
        {
            if (reached == waypoint) return;
            int from = reached > waypoint ? waypoint + 1 : reached;
            waypoint = reached;
            for (int k = from; k <= reached; k++) tween.onWaypointChange?.Invoke(k);
        }

        void Start() { if (autoPlay) tween.Play(); }

        public void DOPlay() => tween.Play();
        public void DOPause() => tween.Pause();
        public void DOTogglePause() => tween.TogglePause();

        /// <summary>Back to the start point, paused.</summary>
        public void DORewind()
        {
            tween.Rewind();
            waypoint = -1;
        }
    }
}
