// Stand-in for DOTween's ease equations (DG.Tweening.Core.Easing): Penner's eases and AnimationCurve eases.
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
    static class EaseManager
    {
        const float HalfPi = Mathf.PI * 0.5f;

        // An AnimationCurve ease spans the curve up to its last key.
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t, float s)
        {
            if (curve != null && curve.keys.Length > 0)
            {
                return curve.Evaluate(t * curve.keys[curve.keys.Length - 1].time);
            }
            switch (ease)
            {
                case Ease.InSine: return 1f - Mathf.Cos(t * HalfPi);
                case Ease.OutSine: return Mathf.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: return (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s) + 1f;
                default: return t;
            }
        }
    }
}
