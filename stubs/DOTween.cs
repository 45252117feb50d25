// Stand-in for DOTween (DG.Tweening): scale tweens that move a transform's scale to a value over a time,
// frame by frame, on scaled or (with SetUpdate(true)) unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();
        Transform target;
        bool yAxis, unscaled;
        float from, to, duration, elapsed;

        internal static Tweener Scale(Transform target, bool yAxis, float to, float duration)
        {
            Tweener t = new Tweener { target = target, yAxis = yAxis, to = to, duration = duration };
            t.from = yAxis ? target.localScale.y : target.localScale.x;
            running.Add(t);
            return t;
        }

        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        internal static void StepAll()
        {
            foreach (Tweener t in running.ToArray())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float k = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
                Vector3 scale = t.target.localScale;
                if (t.yAxis)
                    scale.y = t.from + (t.to - t.from) * k;
                else
                    scale.x = t.from + (t.to - t.from) * k;
                t.target.localScale = scale;
                if (k >= 1f)
                    running.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScaleX(this Transform target, float endValue, float duration) => Tweener.Scale(target, false, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) => Tweener.Scale(target, true, endValue, duration);
    }
}
