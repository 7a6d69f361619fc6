// Stand-in for DOTween (DG.Tweening.Tween, Tweener, TweenCallback, TweenSettingsExtensions): a
// tween moves one value from where it is when it starts playing to its end value over its
// duration, eased OutQuad (DOTween's default), then calls onComplete.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object target;

        internal float duration;

        /// <summary>
        /// Time played so far, while the tween plays on its own (not inside a sequence).
        /// </summary>
        internal float elapsed;

        internal bool active;

        internal bool completed;

        internal bool killed;

        /// <summary>
        /// Puts the tween at the given time of its own timeline (ending it, with onComplete, once
        /// the time reaches its duration); false when its target has been destroyed, which stops
        /// it.
        /// </summary>
        internal abstract bool Goto(float time);

        internal bool TargetGone()
        {
            return target is UnityEngine.Object obj && obj == null;
        }

        internal void Complete()
        {
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        private bool started;

        private Action startup;

        private Action<float> apply;

        /// <summary>
        /// startup reads the start value; apply sets the value at an eased progress from 0 to 1.
        /// </summary>
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override bool Goto(float time)
        {
            if (TargetGone())
            {
                return false;
            }
            if (!started)
            {
                started = true;
                startup();
            }
            float t = time >= duration ? 1f : time / duration;
            apply(t * (2f - t));
            if (time >= duration && !completed)
            {
                Complete();
            }
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Tags the tween with a target, so DOKill on that target stops it.
        /// </summary>
        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }
    }
}
