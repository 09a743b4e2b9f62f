// Stand-in for DOTween's DG.Tweening.DOTween (library not available here): makes and kills tweens and runs them from a hidden object on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float from the getter's value (read when it starts) to endValue.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration,
                () => start = getter(),
                t => setter(start + (endValue - start) * t));
        }

        /// <summary>Tweens a colour from the getter's value (read when it starts) to endValue.</summary>
        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            Color start = default(Color);
            return new Tweener(null, duration,
                () => start = getter(),
                t => setter(LerpColor(start, endValue, t)));
        }

        /// <summary>Tweens only the alpha of a colour to endAlpha; the other channels are kept.</summary>
        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endAlpha, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration,
                () => start = getter().a,
                t =>
                {
                    Color color = getter();
                    color.a = start + (endAlpha - start) * t;
                    setter(color);
                });
        }

        /// <summary>Kills every tween whose target is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.KillByTarget(targetOrId, complete);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    /// <summary>The live tweens, moved on each frame by the hidden runner.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> Live = new List<Tween>();
        private static DOTweenRunner _runner;

        internal static void Add(Tween tween)
        {
            EnsureRunner();
            Live.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            Live.Remove(tween);
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in Live.ToArray())
            {
                if (tween.Target != null && ReferenceEquals(tween.Target, target) && !tween.Killed)
                {
                    tween.Stop(complete);
                    count++;
                }
            }

            return count;
        }

        internal static void Tick(float deltaTime)
        {
            // A copy, since callbacks may start or kill tweens while this runs.
            foreach (Tween tween in Live.ToArray())
            {
                if (!tween.Killed && !tween.InSequence)
                {
                    tween.Advance(deltaTime);
                }
            }
        }

        private static void EnsureRunner()
        {
            if (_runner != null)
            {
                return;
            }

            if (!ReferenceEquals(_runner, null))
            {
                // The runner was destroyed with the whole world (an engine reset): its tweens go too.
                Live.Clear();
            }

            GameObject runnerObject = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(runnerObject);
            _runner = runnerObject.AddComponent<DOTweenRunner>();
        }
    }

    /// <summary>The hidden component whose Update moves all live tweens on by the frame's time.</summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Tick(Time.deltaTime);
        }
    }
}
