// Stand-in for DOTween: its tween manager and hidden updater (DOTweenComponent). Playing tweens are
// moved each frame by a behaviour on a GameObject kept across scenes, made on first use and made
// again once the engine's world it lived in is gone.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static DOTweenComponent updater;

        private static List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            // A destroyed updater compares equal to null: its world and its tweens are gone.
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            tween.active = true;
            return tween;
        }

        /// <summary>
        /// Takes a tween off the list without completing it (killed, finished, or handed to a
        /// sequence).
        /// </summary>
        internal static void Remove(Tween tween)
        {
            tween.active = false;
            tweens.Remove(tween);
        }

        /// <summary>
        /// Kills the playing tweens and sequences whose target is the given object (tweens inside
        /// a sequence belong to it and are not looked at); with complete they jump to their end
        /// first.
        /// </summary>
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.target == target)
                {
                    Remove(tween);
                    if (complete)
                    {
                        tween.Goto(tween.duration);
                    }
                    else
                    {
                        tween.killed = true;
                    }
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Moves every playing tween on by deltaTime; tweens made meanwhile start next frame.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                tween.elapsed += deltaTime;
                if (!tween.Goto(tween.elapsed) || tween.completed)
                {
                    Remove(tween);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
