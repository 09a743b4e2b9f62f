// Stand-in for DOTween's DG.Tweening.Tween, Tweener, Sequence, Ease and TweenCallback (library not available here): tweens that change a value over time on the engine's frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InOutCubic,
        OutBounce
    }

    /// <summary>
    /// A running animation. It waits its delay, then moves its value from the start to the end
    /// over its duration, as many times as its loops say (-1: until killed), then calls OnComplete
    /// and goes away (OnKill).
    /// </summary>
    public abstract class Tween
    {
        internal object Target;
        internal float Delay;
        internal Ease EaseType = Ease.OutQuad;
        internal int Loops = 1;
        internal TweenCallback StartCallback;
        internal TweenCallback UpdateCallback;
        internal TweenCallback CompleteCallback;
        internal TweenCallback KillCallback;
        internal bool InSequence;
        internal bool Killed;

        protected float DelayPassed;
        protected bool Started;

        /// <summary>One loop's length in seconds.</summary>
        internal float Duration;

        /// <summary>Delay plus all loops; an endless tween counts one loop.</summary>
        internal float FullDuration
        {
            get { return Delay + Duration * (Loops < 0 ? 1 : Loops); }
        }

        public bool IsActive()
        {
            return !Killed;
        }

        /// <summary>Moves the tween on by deltaTime; false once it has finished or was killed.</summary>
        internal bool Advance(float deltaTime)
        {
            if (Killed)
            {
                return false;
            }

            if (Target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                // The animated object was destroyed: the tween ends quietly.
                Die();
                return false;
            }

            if (DelayPassed < Delay)
            {
                DelayPassed += deltaTime;
                if (DelayPassed < Delay)
                {
                    return true;
                }

                deltaTime = DelayPassed - Delay;
            }

            if (!Started)
            {
                Started = true;
                Begin();
                StartCallback?.Invoke();
            }

            bool finished = Step(deltaTime);
            UpdateCallback?.Invoke();
            if (finished && !Killed)
            {
                CompleteCallback?.Invoke();
                Die();
            }

            return !finished;
        }

        /// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
        internal void Stop(bool complete)
        {
            if (Killed)
            {
                return;
            }

            if (complete)
            {
                if (!Started)
                {
                    Started = true;
                    Begin();
                    StartCallback?.Invoke();
                }

                GotoEnd();
                CompleteCallback?.Invoke();
            }

            Die();
        }

        private void Die()
        {
            if (Killed)
            {
                return;
            }

            Killed = true;
            TweenManager.Remove(this);
            KillCallback?.Invoke();
        }

        /// <summary>Called once when the delay is over: start values are read here.</summary>
        protected abstract void Begin();

        /// <summary>Moves on by deltaTime; true when the last loop is done.</summary>
        protected abstract bool Step(float deltaTime);

        /// <summary>Puts the value at its end.</summary>
        protected abstract void GotoEnd();

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return t;
            }
        }

        private static float Bounce(float t)
        {
            // Four falling arcs of shrinking height, touching 1 at their ends.
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }

            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }

            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }

            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }
    }

    /// <summary>A tween of one value: it reads its start when it begins and sets each frame.</summary>
    public class Tweener : Tween
    {
        private readonly Action _readStart;
        private readonly Action<float> _apply;
        private float _elapsed;
        private int _loopsDone;

        /// <summary>readStart takes the start value; apply sets the value at a progress of 0..1 (eased).</summary>
        internal Tweener(object target, float duration, Action readStart, Action<float> apply)
        {
            Target = target;
            Duration = duration;
            _readStart = readStart;
            _apply = apply;
            TweenManager.Add(this);
        }

        protected override void Begin()
        {
            _readStart?.Invoke();
        }

        protected override bool Step(float deltaTime)
        {
            _elapsed += deltaTime;
            while (_elapsed >= Duration)
            {
                _loopsDone++;
                if (Loops >= 0 && _loopsDone >= Loops)
                {
                    _apply(Evaluate(EaseType, 1f));
                    return true;
                }

                if (Duration <= 0f)
                {
                    // An endless tween of no length stays at its end.
                    _apply(Evaluate(EaseType, 1f));
                    return false;
                }

                _elapsed -= Duration;
            }

            _apply(Evaluate(EaseType, _elapsed / Duration));
            return false;
        }

        protected override void GotoEnd()
        {
            _apply(Evaluate(EaseType, 1f));
        }
    }

    /// <summary>Tweens played one after another; each reads its start value when its turn comes.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<float> _starts = new List<float>();
        private float _elapsed;

        internal Sequence()
        {
            EaseType = Ease.Linear;
            TweenManager.Add(this);
        }

        /// <summary>Puts the tween at the end of the sequence; the sequence drives it from then on.</summary>
        public Sequence Append(Tween tween)
        {
            if (tween == null || tween.Killed)
            {
                return this;
            }

            TweenManager.Remove(tween);
            tween.InSequence = true;
            _starts.Add(Duration);
            _tweens.Add(tween);
            Duration += tween.FullDuration;
            return this;
        }

        /// <summary>The same as Append.</summary>
        public Sequence Add(Tween tween)
        {
            return Append(tween);
        }

        protected override void Begin()
        {
        }

        protected override bool Step(float deltaTime)
        {
            float before = _elapsed;
            _elapsed += deltaTime;
            for (int i = 0; i < _tweens.Count; i++)
            {
                Tween tween = _tweens[i];
                if (tween.Killed || _elapsed < _starts[i])
                {
                    continue;
                }

                float step = _elapsed - Math.Max(before, _starts[i]);
                tween.Advance(step);
            }

            if (_elapsed < Duration)
            {
                return false;
            }

            // Rounding may leave a tween a hair short of its end: finish it with the sequence.
            GotoEnd();
            return true;
        }

        protected override void GotoEnd()
        {
            for (int i = 0; i < _tweens.Count; i++)
            {
                _tweens[i].Stop(true);
            }
        }
    }
}
