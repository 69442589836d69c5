// Stand-in for DOTween's extension methods: controlling tweens (TweenExtensions), setting them up
// (TweenSettingsExtensions) and the shortcuts that tween a Transform's or Material's values (ShortcutExtensions).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) { return t != null && t.active; }

        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.active) t.DoKill(complete); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = t.active; return t; }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                t.delay = changeDelayTo;
            }
            t.Rewind();
            t.elapsedDelay = includeDelay ? 0f : t.delay;
            t.playing = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Only Append, Join and AppendInterval place items in a Sequence here; DOTween's Prepend,
        /// Insert and callback methods such as AppendCallback have no counterpart.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t) { return s.Insert(s.duration, t); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Insert(s.lastInsert, t); }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastInsert = s.duration;
            s.duration += interval;
            return s;
        }

        public static T From<T>(this T t) where T : Tweener { t.from = true; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.overshoot = overshoot;
            return t.SetEase(ease);
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.ease = Ease.Linear;
            t.curve = animCurve;
            return t;
        }

        /// <summary>
        /// The update type is always Normal here, while DOTween uses DOTween.defaultUpdateType,
        /// which is Normal unless changed.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t.SetUpdate(UpdateType.Normal, isIndependentUpdate);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.late = updateType == UpdateType.Late;
            t.independent = isIndependentUpdate;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOLocalMove, DOLocalMoveX and DOLocalMoveY also take an optional snapping flag
        /// that rounds values to integers; these take none.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        // Fast takes the shortest way to the end angles; FastBeyond360 turns through every degree between them;
        // LocalAxisAdd turns by the given angles around the local axes.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion origin = Quaternion.identity;
                return Vector(target, () => { origin = target.localRotation; return Vector3.zero; },
                    v => target.localRotation = origin * Quaternion.Euler(v), endValue, duration);
            }
            var tween = new ValueTweener<Vector3>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Ops.Lerp, Ops.Add, target);
            if (mode == RotateMode.Fast)
            {
                tween.resolveEnd = (s, e) => s + new Vector3(ShortAngle(e.x - s.x), ShortAngle(e.y - s.y), ShortAngle(e.z - s.z));
            }
            return DOTween.Add(tween);
        }

        // The scale swings to scale + punch and back, vibrato swings a second, each one smaller, ending where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 origin = Vector3.one;
            int swings = Mathf.Max(2, (int)(vibrato * duration));
            float back = Mathf.Clamp01(elasticity);
            return Float(target, () => { origin = target.localScale; return 0f; },
                x => target.localScale = origin + punch * Punch(Mathf.Clamp01(x), swings, back), 1f, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, Ops.Lerp, Ops.Add, target));
        }

        static Tweener Float(Object target, Core.DOGetter<float> getter, Core.DOSetter<float> setter, float end, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(getter, setter, end, duration, Ops.Lerp, Ops.Add, target));
        }

        static Tweener Vector(Object target, Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(getter, setter, end, duration, Ops.Lerp, Ops.Add, target));
        }

        static float ShortAngle(float delta)
        {
            return ((delta % 360f) + 540f) % 360f - 180f;
        }

        static float Swing(int i, int swings, float back)
        {
            return i < 0 || i == swings - 1 ? 0f : (i % 2 == 0 ? 1f : -back) * (1f - i / (float)swings);
        }

        static float Punch(float x, int swings, float back)
        {
            int i = Mathf.Min((int)(x * swings), swings - 1);
            return Mathf.LerpUnclamped(Swing(i - 1, swings, back), Swing(i, swings, back), x * swings - i);
        }
    }
}
