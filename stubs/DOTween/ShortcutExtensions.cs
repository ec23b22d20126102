// Stand-in for the DOTween library (DG.Tweening): the shortcut tweens on transforms, materials and lights.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Transform: position, scale, rotation.

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(t, () => t.position, v => t.position = v, endValue, duration, Vector3.LerpUnclamped);

        /// <summary>
        /// DOMove, DOLocalMove and DOLocalMoveY ignore the snapping argument in this stub, unlike
        /// DOTween, where true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            DOTween.Make(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, DOTween.Lerp);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(t, () => t.rotation, q => t.rotation = q, default, duration, (s, _, e) => Rotation(s, endValue, e, mode));

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(t, () => t.localRotation, q => t.localRotation = q, default, duration, (s, _, e) => Rotation(s, endValue, e, mode));

        static Quaternion Rotation(Quaternion start, Vector3 end, float e, RotateMode mode)
        {
            switch (mode)
            {
                case RotateMode.LocalAxisAdd: return start * Quaternion.Euler(end * e);
                case RotateMode.WorldAxisAdd: return Quaternion.Euler(end * e) * start;
                case RotateMode.FastBeyond360: return Quaternion.Euler(Vector3.LerpUnclamped(start.eulerAngles, end, e));
                default: return Quaternion.LerpUnclamped(start, Quaternion.Euler(end), e);
            }
        }

        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) =>
            DOTween.Make(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, Quaternion.LerpUnclamped);

        /// <summary>Turns to face towards; the axes named in axisConstraint keep their current angle.</summary>
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null) =>
            DOTween.Make(t, () => t.rotation, q => t.rotation = q, default, duration, (s, _, e) =>
            {
                Vector3 look = Quaternion.LookRotation(towards - t.position, up ?? Vector3.up).eulerAngles, now = s.eulerAngles;
                if ((axisConstraint & AxisConstraint.X) != 0) look.x = now.x;
                if ((axisConstraint & AxisConstraint.Y) != 0) look.y = now.y;
                if ((axisConstraint & AxisConstraint.Z) != 0) look.z = now.z;
                return Quaternion.LerpUnclamped(s, Quaternion.Euler(look), e);
            });

        /// <summary>Shakes the local rotation by punch, vibrato half-swings dying away, back to where it was.</summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Make(t, () => t.localRotation, q => t.localRotation = q, default, duration, (s, _, e) =>
            {
                float w = Mathf.Sin(e * vibrato * Mathf.PI) * (1 - e);
                if (w < 0) w *= Math.Min(elasticity, 1);
                return s * Quaternion.Euler(punch * w);
            }).SetEase(Ease.Linear);

        // Material: color, alpha, a float property, texture offset.

        public static Tweener DOColor(this Material m, Color endValue, float duration) =>
            DOTween.Make(m, () => m.color, c => m.color = c, endValue, duration, LerpColor);

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration) =>
            DOTween.Make(m, () => m.GetColor(property), c => m.SetColor(property, c), endValue, duration, LerpColor);

        public static Tweener DOFade(this Material m, float endValue, float duration) =>
            DOTween.Make(m, () => m.color.a, a => { var c = m.color; c.a = a; m.color = c; }, endValue, duration, DOTween.Lerp);

        public static Tweener DOFade(this Material m, float endValue, string property, float duration) =>
            DOTween.Make(m, () => m.GetColor(property).a, a => { var c = m.GetColor(property); c.a = a; m.SetColor(property, c); }, endValue, duration, DOTween.Lerp);

        public static Tweener DOFloat(this Material m, float endValue, string property, float duration) =>
            DOTween.Make(m, () => m.GetFloat(property), f => m.SetFloat(property, f), endValue, duration, DOTween.Lerp);

        public static Tweener DOOffset(this Material m, Vector2 endValue, float duration) =>
            DOTween.Make(m, () => m.mainTextureOffset, v => m.mainTextureOffset = v, endValue, duration, (a, b, e) => a + (b - a) * e);

        static Color LerpColor(Color a, Color b, float e) => a + (b - a) * e;

        public static Tweener DOIntensity(this Light l, float endValue, float duration) =>
            DOTween.Make(l, () => l.intensity, f => l.intensity = f, endValue, duration, DOTween.Lerp);

        // Killing the tweens of one object.

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
