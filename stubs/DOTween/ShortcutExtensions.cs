// Stand-in for DOTween's DG.Tweening shortcut and settings extensions (library not available here): DOLocalMove, DOScale, DOLocalRotate, DOPunchScale, DOColor, DOKill, SetEase, SetDelay, SetLoops, SetTarget, OnStart, OnComplete, OnKill, Kill, Play.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localPosition,
                t => target.localPosition = LerpVector(start, endValue, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localScale,
                t => target.localScale = LerpVector(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localScale, v => target.localScale = v, 0, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localScale, v => target.localScale = v, 2, endValue);
        }

        /// <summary>Turns the local rotation to the given euler angles, each axis the short way round.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    start = target.localRotation.eulerAngles;
                    change = new Vector3(ShortAngle(start.x, endValue.x), ShortAngle(start.y, endValue.y), ShortAngle(start.z, endValue.z));
                },
                t => target.localRotation = Quaternion.Euler(new Vector3(start.x + change.x * t, start.y + change.y * t, start.z + change.z * t)));
        }

        /// <summary>
        /// Kicks the scale by punch and lets it swing back to where it was, vibrato half-swings
        /// that die out over the duration; elasticity (0..1) is how far it swings past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            Tweener tween = new Tweener(target, duration,
                () => start = target.localScale,
                t =>
                {
                    float swing = (float)System.Math.Sin(vibrato * System.Math.PI * t) * (1f - t);
                    if (swing < 0f)
                    {
                        swing *= elasticity;
                    }

                    target.localScale = new Vector3(start.x + punch.x * swing, start.y + punch.y * swing, start.z + punch.z * swing);
                });
            tween.EaseType = Ease.Linear;
            return tween;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color start = default(Color);
            return new Tweener(target, duration,
                () => start = target.color,
                t => target.color = DOTween.LerpColor(start, endValue, t));
        }

        /// <summary>Kills every tween made on this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        private static Tweener AxisTween(Transform target, float duration, System.Func<Vector3> get, System.Action<Vector3> set, int axis, float endValue)
        {
            float start = 0f;
            return new Tweener(target, duration,
                () => start = get()[axis],
                t =>
                {
                    Vector3 value = get();
                    value[axis] = start + (endValue - start) * t;
                    set(value);
                });
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        private static float ShortAngle(float from, float to)
        {
            float change = (to - from) % 360f;
            if (change > 180f)
            {
                change -= 360f;
            }
            else if (change < -180f)
            {
                change += 360f;
            }

            return change;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.EaseType = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.Delay = delay;
            return tween;
        }

        /// <summary>Plays the tween loops times over (restarting each time); -1 repeats until killed.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops == 0 ? 1 : loops;
            return tween;
        }

        /// <summary>The object that DOTween.Kill(target) finds the tween by.</summary>
        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.Target = target;
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.StartCallback = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.CompleteCallback = action;
            return tween;
        }

        public static T OnKill<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.KillCallback = action;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween (nothing happens for null or a finished tween); with complete it jumps to the end and calls OnComplete first.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween != null)
            {
                tween.Stop(complete);
            }
        }

        /// <summary>Tweens play as soon as they are made; this only returns the tween.</summary>
        public static T Play<T>(this T tween) where T : Tween
        {
            return tween;
        }
    }
}
