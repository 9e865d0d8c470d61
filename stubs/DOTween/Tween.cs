// Stand-in for DOTween (DG.Tweening): the Tween and Tweener classes.
// A tween reads its start value at its first update, as DOTween does (so a value set between the
// tween's creation and the next frame is where it starts from). Loops restart from the start value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly Transform target;   // null for DOTween.To tweens, which always run to their end
        internal readonly float duration;
        internal int loops = 1;               // -1: for ever
        internal Ease ease = Ease.OutQuad;
        internal bool active = true;
        bool started;
        float elapsed;                        // since the start of the current loop, for endless tweens; since the start otherwise

        internal Tween(Transform target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        internal abstract void capture_start();
        internal abstract void apply(float k);      // k: the eased position, 0 at the start, 1 at the end (may overshoot)
        internal abstract void apply_end();

        // the target transform was destroyed
        internal bool target_lost() => target is not null && (target == null || target.gameObject == null);

        // true once the tween is over
        internal bool advance(float dt)
        {
            if (!started)
            {
                started = true;
                capture_start();
            }
            if (duration <= 0)
            {
                apply_end();
                return true;
            }
            elapsed += dt;
            if (loops < 0)
            {
                elapsed %= duration;
            }
            else if (elapsed >= duration * loops)
            {
                apply_end();
                return true;
            }
            apply(evaluate(ease, (elapsed % duration) / duration));
            return false;
        }

        // to the end value at once
        internal void complete() => apply_end();

        internal static float evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutElastic:
                    // a spring: overshoots, then settles at 1 (period 0.3)
                    const float period = 0.3f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
                // Any ease not listed above runs as OutQuad in this stub, whereas DOTween gives
                // each Ease its own curve.
                default:   // Unset, OutQuad
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(Transform target, float duration) : base(target, duration) { }
    }

    // a tween of one value, read and written through a getter and a setter
    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end_value;
        T start_value;

        internal ValueTweener(Transform target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            end_value = endValue;
        }

        internal override void capture_start() => start_value = getter();

        internal override void apply(float k) => setter(lerp(start_value, end_value, k));

        internal override void apply_end() => setter(end_value);
    }
}
