// Stand-in for DOTween's static entry point and its frame loop: a hidden behaviour that advances every tween each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// A tween of no target from startValue to endValue, handing each value to the setter.
        /// </summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => e => setter(startValue + (endValue - startValue) * e));
        }

        /// <summary>
        /// A tween of no target from the getter's value when it starts to endValue, rounded.
        /// </summary>
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                int startValue = getter();
                return e => setter((int)Math.Round(startValue + (endValue - startValue) * e));
            });
        }

        /// <summary>
        /// The runner is made on first use, on an object that outlives scene changes; once
        /// destroyed (Engine.Reset) it compares equal to null and a new one is made.
        /// </summary>
        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            runner.tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            if (runner != null)
            {
                runner.tweens.Remove(tween);
            }
        }

        /// <summary>
        /// Runs the action on each playing or paused tween of the target (or holding a tween of
        /// it) and returns how many there were.
        /// </summary>
        internal static int ForTarget(object target, Action<Tween> action)
        {
            if (runner == null)
            {
                return 0;
            }
            var found = runner.tweens.FindAll(t => !t.isKilled && t.HasTarget(target));
            found.ForEach(action);
            return found.Count;
        }
    }

    class DOTweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                // A tween that throws is logged and killed; the others go on.
                try
                {
                    tween.Update(deltaTime);
                }
                catch (Exception e)
                {
                    tween.isKilled = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.isKilled);
        }
    }
}
