// Stand-in for DOTween (DG.Tweening.Sequence): a timeline of tweens and callbacks. A tween in it
// starts (reads its start value) when the sequence's time reaches its place; callbacks fire when
// their time is passed, in timeline order.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
        }

        /// <summary>
        /// Sorted by position; items at the same position keep the order they were added in.
        /// </summary>
        private List<Item> items = new List<Item>();

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            // The tween now plays as part of the sequence, no longer on its own.
            TweenManager.Remove(tween);
            Add(new Item { position = atPosition, tween = tween });
            if (atPosition + tween.duration > duration)
            {
                duration = atPosition + tween.duration;
            }
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Item { position = duration, callback = callback });
            return this;
        }

        private void Add(Item item)
        {
            int index = items.Count;
            while (index > 0 && items[index - 1].position > item.position)
            {
                index--;
            }
            items.Insert(index, item);
        }

        internal override bool Goto(float time)
        {
            if (TargetGone())
            {
                return false;
            }
            foreach (Item item in items.ToArray())
            {
                if (time < item.position)
                {
                    break;
                }
                if (item.tween != null)
                {
                    if (!item.tween.completed && !item.tween.Goto(time - item.position))
                    {
                        return false;
                    }
                }
                else if (item.callback != null)
                {
                    TweenCallback callback = item.callback;
                    item.callback = null;
                    callback();
                }
                if (killed)
                {
                    // A callback killed the sequence meanwhile.
                    return true;
                }
            }
            if (time >= duration && !completed)
            {
                Complete();
            }
            return true;
        }
    }
}
