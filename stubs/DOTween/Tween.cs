// Stand-in for DOTween's tween objects: timing, delay, loops, ease and callbacks, driven by DOTween's frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBack }
    public enum LoopType { Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    /// <summary>
    /// A tween plays from its creation: after its delay it starts (reading its start values), then
    /// runs its duration once per loop. Time is counted from the creation, delay included.
    /// </summary>
    public abstract class Tween
    {
        // Frame steps summed in float fall short of round times by a rounding error.
        const float Epsilon = 1e-4f;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        // A tween whose caller sets no ease runs at constant speed.
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool isPlaying = true;
        internal bool isKilled;
        internal bool started;
        float elapsed;

        /// <summary>
        /// Delay plus every loop; endless loops never end.
        /// </summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        /// <summary>
        /// One frame of a tween that is not inside a sequence.
        /// </summary>
        internal void Update(float deltaTime)
        {
            if (isKilled || !isPlaying)
            {
                return;
            }
            if (IsTargetGone())
            {
                isKilled = true;
                return;
            }
            elapsed += deltaTime;
            bool done = elapsed >= FullDuration - Epsilon;
            Goto(done ? FullDuration : elapsed);
            if (done)
            {
                isKilled = true;
                Call(onComplete);
            }
        }

        /// <summary>
        /// Puts the tween where it is at this time since its creation. Yoyo plays odd loops
        /// backwards, ease included.
        /// </summary>
        internal void Goto(float time)
        {
            if (time < delay - Epsilon && !started)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float t = Math.Max(0f, time - delay);
            float position = 1f;
            int loop = 0;
            if (duration > 0f)
            {
                loop = (int)(t / duration);
                position = (t - loop * duration) / duration;
                if (loops >= 0 && t >= duration * loops - Epsilon)
                {
                    loop = loops - 1;
                    position = 1f;
                }
            }
            else if (loops > 0)
            {
                loop = loops - 1;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = 1f - position;
            }
            Apply(position);
        }

        internal abstract void Startup();

        /// <summary>
        /// Applies a linear position in the loop, 0 at the start values, 1 at the end values.
        /// </summary>
        internal abstract void Apply(float position);

        internal abstract bool HasTarget(object target);

        internal abstract bool IsTargetGone();

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.OutBack)
            {
                const float s = 1.70158f;
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            }
            return t;
        }

        /// <summary>
        /// A callback that throws is logged and the tweens go on.
        /// </summary>
        internal static void Call(TweenCallback callback)
        {
            try
            {
                if (callback != null)
                {
                    callback();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Tweens one value: the startup reads the start value and returns the setter of an eased
    /// position (OutBack goes past 1).
    /// </summary>
    public sealed class Tweener : Tween
    {
        readonly object target;
        internal Func<Action<float>> startup;
        internal Action<int> onWaypointChange;
        Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            setter = startup();
        }

        internal override void Apply(float position)
        {
            setter(Evaluate(ease, position));
        }

        internal override bool HasTarget(object target)
        {
            return target != null && ReferenceEquals(this.target, target);
        }

        internal override bool IsTargetGone()
        {
            var unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }
    }

    /// <summary>
    /// Tweens placed one after the other; each starts when the sequence reaches it. A sequence
    /// stops with the target of any of its tweens. The appended tweens' own OnComplete is not
    /// called (no caller sets one).
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        readonly List<float> startTimes = new List<float>();

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            tweens.Add(tween);
            startTimes.Add(duration);
            duration += tween.FullDuration;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float position)
        {
            float time = position * duration;
            for (int i = 0; i < tweens.Count; i++)
            {
                float local = time - startTimes[i];
                var tween = tweens[i];
                if (local < 0f && !tween.started)
                {
                    continue;
                }
                tween.Goto(Math.Max(0f, local));
            }
        }

        internal override bool HasTarget(object target)
        {
            return tweens.Exists(t => t.HasTarget(target));
        }

        internal override bool IsTargetGone()
        {
            return tweens.Exists(t => t.IsTargetGone());
        }
    }
}
