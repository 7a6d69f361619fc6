// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions and its UI module): DO* start a
// tween of one property of a transform, canvas group or image, with that object as its target;
// DOKill stops the target's tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose DOMove, DOLocalMove, DOLocalMoveX and DOAnchorPosY also take an
        /// optional snapping flag that rounds the values to whole numbers, this stub has no such
        /// parameter.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 v = target.anchoredPosition;
                v.y = y;
                target.anchoredPosition = v;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        /// <summary>
        /// Stops the tweens and sequences whose target is this component, without completing them
        /// unless complete is true; answers how many were stopped.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        private static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = endValue;
            return TweenManager.Add(new Tweener(target, duration, () => start = getter(), t => setter(Vector3.Lerp(start, endValue, t))));
        }

        private static Tweener To(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = endValue;
            return TweenManager.Add(new Tweener(target, duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
        }
    }
}
