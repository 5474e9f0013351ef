// Stand-in for DOTween (tweening library): linear tweens and sequences, advanced each frame by a "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal bool started, done;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal virtual bool TargetGone()
        {
            return target == null;
        }

        /// <summary>Plays dt seconds; true once ended, dt keeping the time left over. The start value is read on the first call.</summary>
        internal virtual bool Advance(ref float dt)
        {
            if (!started)
            {
                started = true;
                begin();
            }
            float left = duration - elapsed;
            elapsed = Math.Min(duration, elapsed + dt);
            dt = Math.Max(0, dt - left);
            // Progress reaches apply linearly, as elapsed over duration; DOTween eases by OutQuad
            // unless told otherwise, so the in-between values differ, though the end value is the
            // same.
            apply(elapsed < duration ? elapsed / duration : 1);
            if (elapsed < duration)
            {
                return false;
            }
            End();
            return true;
        }

        internal void End()
        {
            done = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void Complete()
        {
            if (!done)
            {
                Kill();
                float dt = float.PositiveInfinity;
                Advance(ref dt);
            }
        }

        public void Kill()
        {
            done = true;
            DOTween.Remove(this);
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private int current;

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            parts.Add(t);
            return this;
        }

        internal override bool TargetGone()
        {
            return parts.Exists(delegate (Tween p) { return p.TargetGone(); });
        }

        internal override bool Advance(ref float dt)
        {
            for (; current < parts.Count; current++)
            {
                if (!parts[current].Advance(ref dt))
                {
                    return false;
                }
            }
            End();
            return true;
        }
    }

    public static class DOTween
    {
        private static DOTweenComponent runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }
            runner.tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            if (runner != null)
            {
                runner.tweens.Remove(t);
            }
        }

        internal static List<Tween> Of(UnityEngine.Object target)
        {
            return runner == null ? new List<Tween>() : runner.tweens.FindAll(delegate (Tween t) { return ReferenceEquals(t.target, target); });
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                float dt = Time.deltaTime;
                if (!t.done && (t.TargetGone() || t.Advance(ref dt)))
                {
                    t.Kill();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Play(target, duration, delegate { from = target.position; }, delegate (float k)
            {
                Vector3 p = k < 1 ? Vector3.Lerp(from, endValue, k) : endValue;
                target.position = snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z)) : p;
            });
        }

        /// <summary>Shakes the scale by punch, dying out, and ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            Vector3 from = Vector3.one;
            return Play(target, duration, delegate { from = target.localScale; }, delegate (float k)
            {
                target.localScale = k < 1 ? from + punch * ((float)Math.Sin(k * Math.PI * 10) * (1 - k)) : from;
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0;
            return Play(target, duration, delegate { from = target.color.a; }, delegate (float k)
            {
                Color c = target.color;
                c.a = k < 1 ? from + (endValue - from) * k : endValue;
                target.color = c;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return Play(target, duration, delegate { from = target.fillAmount; }, delegate (float k)
            {
                target.fillAmount = k < 1 ? from + (endValue - from) * k : endValue;
            });
        }

        public static void DOComplete(this Component target, bool withCallbacks = false)
        {
            DOTween.Of(target).ForEach(delegate (Tween t) { t.Complete(); });
        }

        public static void DOKill(this Component target)
        {
            DOTween.Of(target).ForEach(delegate (Tween t) { t.Kill(); });
        }

        private static Tweener Play(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }
    }
}
