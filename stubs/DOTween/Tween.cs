// Stand-in for DOTween's tweens: Tween (timing, delay, loops, callbacks), Tweener (a value going from a start
// to an end, read from its getter when it starts), and Sequence (tweens and intervals laid out in time).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay, elapsedDelay, duration, position;
        internal int loops = 1, completedLoops;
        internal bool active = true, playing = true, autoKill = true, independent, late, relative, from;
        internal bool startupDone, startFired, complete;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal AnimationCurve curve;
        /// <summary>
        /// Only these three callbacks are kept; DOTween's others, such as OnUpdate, OnKill and
        /// OnPlay, have no counterpart here.
        /// </summary>
        internal TweenCallback onStart, onComplete, onStepComplete;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal float Elapsed { get { return complete ? FullDuration : completedLoops * duration + position; } }

        internal abstract void Startup();

        internal abstract void Render(float pos, bool callbacks);

        internal virtual void LoopRestart() { }

        internal void Update(float dt)
        {
            if (!playing || complete)
            {
                return;
            }
            if (from && !startupDone)
            {
                startupDone = true;
                Startup();
                Render(0f, false);
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Advance(dt, true);
        }

        internal void Advance(float dt, bool callbacks)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            if (!startFired && callbacks)
            {
                startFired = true;
                // With safe mode on, DOTween catches and logs an exception thrown by a callback;
                // here it propagates out of the tween's update.
                onStart?.Invoke();
            }
            position += dt;
            while (active && !complete && position >= duration)
            {
                Render(duration, callbacks);
                completedLoops++;
                complete = loops >= 0 && completedLoops >= loops;
                position = complete ? duration : Math.Max(0f, position - duration);
                if (callbacks && active)
                {
                    onStepComplete?.Invoke();
                    if (complete)
                    {
                        onComplete?.Invoke();
                    }
                }
                if (!complete)
                {
                    // Every loop starts over from the start value, as with DOTween's
                    // LoopType.Restart; Yoyo and Incremental loops are not available here.
                    LoopRestart();
                    if (duration <= 0f)
                    {
                        return;
                    }
                }
            }
            if (active && !complete)
            {
                Render(position, callbacks);
            }
        }

        internal bool Complete(bool callbacks)
        {
            if (loops < 0 || complete || !active)
            {
                return false;
            }
            elapsedDelay = delay;
            Advance(float.PositiveInfinity, callbacks);
            return true;
        }

        internal void Rewind()
        {
            elapsedDelay = position = 0f;
            completedLoops = 0;
            complete = startFired = false;
            LoopRestart();
            if (startupDone)
            {
                Render(0f, false);
            }
        }

        internal virtual void DoKill(bool complete)
        {
            if (complete)
            {
                Complete(true);
            }
            active = playing = false;
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }

    sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        internal Func<T, T, T> resolveEnd;
        T start, end;
        bool fixedStart;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.add = add;
            this.target = target;
            this.duration = duration;
            end = endValue;
        }

        internal ValueTweener<T> WithStart(T value)
        {
            start = value;
            fixedStart = true;
            return this;
        }

        internal override void Startup()
        {
            T current = getter != null ? getter() : start;
            if (relative)
            {
                end = add(current, end);
            }
            if (from)
            {
                start = end;
                end = current;
            }
            else if (!fixedStart)
            {
                start = current;
            }
            if (resolveEnd != null)
            {
                end = resolveEnd(start, end);
            }
        }

        // Safe mode: a destroyed target or a failing setter stops the tween instead of breaking the frame.
        internal override void Render(float pos, bool callbacks)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                DoKill(false);
                return;
            }
            float t = duration > 0f ? EaseManager.Evaluate(ease, curve, pos / duration, overshoot) : 1f;
            try
            {
                setter(lerp(start, end, t));
            }
            catch (Exception e) when (DOTween.safeMode)
            {
                Debug.LogWarning("DOTween safe mode: tween killed after " + e.GetType().Name + ": " + e.Message);
                DoKill(false);
            }
        }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            WithStart((T)newStartValue);
            if (newDuration > 0f)
            {
                duration = newDuration;
            }
            Rewind();
            return this;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        internal float lastInsert;

        internal Sequence() { }

        // A nested tween's delay becomes part of its place in the sequence; its loops must end.
        internal Sequence Insert(float at, Tween t)
        {
            DOTween.Detach(t);
            at += t.delay;
            t.delay = t.elapsedDelay = 0f;
            t.autoKill = false;
            t.loops = Math.Max(t.loops, 1);
            items.Add(new KeyValuePair<float, Tween>(at, t));
            lastInsert = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float pos, bool callbacks)
        {
            foreach (var item in items)
            {
                Tween t = item.Value;
                if (!active)
                {
                    return;
                }
                if (t.active && !t.complete && pos >= item.Key)
                {
                    float local = pos - item.Key;
                    t.Advance(local >= t.FullDuration ? float.PositiveInfinity : local - t.Elapsed, callbacks);
                }
            }
        }

        internal override void LoopRestart()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].Value.Rewind();
            }
        }

        internal override void DoKill(bool complete)
        {
            base.DoKill(complete);
            foreach (var item in items)
            {
                item.Value.DoKill(false);
            }
        }
    }

    static class Ops
    {
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static float Add(float a, float b) { return a + b; }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        internal static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal static Color Lerp(Color a, Color b, float t) { return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)); }
        internal static Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
    }
}
