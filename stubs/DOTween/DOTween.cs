// Stand-in for DOTween (DG.Tweening): the DOTween entry points, its enums and delegates, and the hidden
// driver object whose Update/LateUpdate advance the tweens with the engine stand-in's frames. Safe mode covers
// destroyed targets and failing setters; an exception in a callback surfaces as the frame's error.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only ten eases exist here; DOTween defines many more, such as the Expo, Circ, Elastic and
    /// Bounce families.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InOutCubic, InBack, OutBack }

    public enum LogBehaviour { Default }

    /// <summary>
    /// DOTween also has WorldAxisAdd, which is absent here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    /// <summary>
    /// DOTween also has the Fixed and Manual update types, which are absent here.
    /// </summary>
    public enum UpdateType { Normal, Late }

    public delegate void TweenCallback();

    public interface IDOTweenInit { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;
        internal static bool safeMode = true;

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // Only useSafeMode is applied; recycleAllByDefault and logBehaviour are ignored here,
            // while DOTween uses them for tween recycling and logging.
            safeMode = useSafeMode ?? safeMode;
            EnsureDriver();
            return driver;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, Ops.Lerp, Ops.Add, null));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(null, setter, endValue, duration, Ops.Lerp, Ops.Add, null).WithStart(startValue));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            EnsureDriver();
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (targetOrId != null && t.active && (targetOrId.Equals(t.id) || ReferenceEquals(targetOrId, t.target)))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        public static int CompleteAll(bool withCallbacks = false)
        {
            EnsureDriver();
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.Complete(withCallbacks))
                {
                    count++;
                    if (t.autoKill)
                    {
                        t.DoKill(false);
                    }
                }
            }
            return count;
        }

        // Tweens from before an engine reset are dropped with the driver that the reset destroyed.
        static void EnsureDriver()
        {
            if (driver != null)
            {
                return;
            }
            foreach (Tween t in tweens)
            {
                t.DoKill(false);
            }
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            tweens.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { tweens.Remove(t); }

        internal static void Update(bool late)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.late == late)
                {
                    try
                    {
                        t.Update(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
                    }
                    finally
                    {
                        if (t.active && t.complete && t.autoKill)
                        {
                            t.DoKill(false);
                        }
                    }
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    sealed class DOTweenComponent : MonoBehaviour, IDOTweenInit
    {
        void Update()
        {
            DOTween.Update(false);
        }

        void LateUpdate()
        {
            DOTween.Update(true);
        }
    }
}
