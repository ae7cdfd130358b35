// Stand-in for DOTween's shortcut and setting extensions: the tweens of transforms and canvas groups, and the chained settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is not simulated (no caller sets it true).
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return e => target.position = Vector3.LerpUnclamped(from, endValue, e);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOAxis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        /// <summary>
        /// snapping is not simulated (no caller sets it true).
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOAxis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOAxis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOAxis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        /// <summary>
        /// Moves by byValue in all, adding each frame's step to the position, so other moves of the
        /// same transform add up with it.
        /// </summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 done = Vector3.zero;
                return e =>
                {
                    Vector3 now = byValue * e;
                    target.localPosition = target.localPosition + (now - done);
                    done = now;
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return e => target.alpha = from + (endValue - from) * e;
            });
        }

        /// <summary>
        /// Moves at constant speed along the path from the current position through the points:
        /// straight lines (Linear) or a Catmull-Rom curve cut into `resolution` pieces per point.
        /// OnWaypointChange gets the index in `path` of each point passed, except the last one,
        /// where the tween completes. Only 3D paths exist here, and no gizmos are drawn.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Tweener tween = null;
            tween = new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var samples = new List<Vector3> { points[0] };
                var waypointSample = new int[path.Length];
                int steps = pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
                for (int i = 1; i < points.Count; i++)
                {
                    for (int s = 1; s <= steps; s++)
                    {
                        samples.Add(s == steps ? points[i] : CatmullRom(points, i - 1, (float)s / steps));
                    }
                    waypointSample[i - 1] = samples.Count - 1;
                }
                var lengths = new float[samples.Count];
                for (int i = 1; i < samples.Count; i++)
                {
                    lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                }
                int passed = -1;
                return e =>
                {
                    if (samples.Count < 2)
                    {
                        return;
                    }
                    float d = Mathf.Clamp(e, 0f, 1f) * lengths[lengths.Length - 1];
                    int k = 1;
                    while (k < samples.Count - 1 && lengths[k] < d)
                    {
                        k++;
                    }
                    float piece = lengths[k] - lengths[k - 1];
                    float f = piece > 0f ? (d - lengths[k - 1]) / piece : 1f;
                    target.position = Vector3.LerpUnclamped(samples[k - 1], samples[k], f);
                    while (passed + 1 < path.Length - 1 && lengths[waypointSample[passed + 1]] <= d)
                    {
                        passed++;
                        if (tween.onWaypointChange != null)
                        {
                            int index = passed;
                            Tween.Call(() => tween.onWaypointChange(index));
                        }
                    }
                };
            });
            return tween;
        }

        public static int DOKill(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isKilled = true);
        }

        /// <summary>
        /// Puts a started tween back at its start values.
        /// </summary>
        public static void Rewind(this Tween t)
        {
            if (t.started)
            {
                t.Goto(0f);
            }
        }

        public static void Kill(this Tween t)
        {
            t.isKilled = true;
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isPlaying = false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isPlaying = true);
        }

        /// <summary>
        /// Tweens one axis (0 x, 1 y) of a transform's vector from its value when the tween starts;
        /// the other axes keep whatever they hold each frame.
        /// </summary>
        static Tweener DOAxis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = axis == 0 ? get().x : get().y;
                return e =>
                {
                    Vector3 v = get();
                    float value = from + (endValue - from) * e;
                    if (axis == 0)
                    {
                        v.x = value;
                    }
                    else
                    {
                        v.y = value;
                    }
                    set(v);
                };
            });
        }

        /// <summary>
        /// The point at t of the curve piece from points[i] to points[i + 1]; the end points stand
        /// in for their missing neighbours.
        /// </summary>
        static Vector3 CatmullRom(List<Vector3> points, int i, float t)
        {
            Vector3 p0 = points[Math.Max(i - 1, 0)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[Math.Min(i + 2, points.Count - 1)];
            return new Vector3(CatmullRom(p0.x, p1.x, p2.x, p3.x, t), CatmullRom(p0.y, p1.y, p2.y, p3.y, t),
                CatmullRom(p0.z, p1.z, p2.z, p3.z, t));
        }

        static float CatmullRom(float a, float b, float c, float d, float t)
        {
            return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * t * t + (3f * b - a - 3f * c + d) * t * t * t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// loops -1 repeats forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener OnWaypointChange(this Tweener t, Action<int> action)
        {
            t.onWaypointChange = action;
            return t;
        }
    }
}
