// Stands in for DOTween's Sequence: tweens and callbacks placed on one timeline, each tween starting when the timeline reaches it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private class Entry
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastAppendAt;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            lastAppendAt = duration;
            return Insert(duration, t);
        }

        /// <summary> Plays with the tween appended last. </summary>
        public Sequence Join(Tween t)
        {
            // DOTween's Join uses the position of the last tween inserted by Append, Insert or
            // Join. This stub only tracks Append, so a Join after an Insert lands at a different
            // time.
            return Insert(lastAppendAt, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.isSequenced = true;
            Add(new Entry { At = atPosition, Tween = t });
            float end = atPosition + t.FullDuration;
            if (end > duration) duration = end;
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Entry { At = atPosition, Callback = callback });
            if (atPosition > duration) duration = atPosition;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        // keeps the entries in time order, those at one time in the order they were put in
        private void Add(Entry entry)
        {
            int i = entries.Count;
            while (i > 0 && entries[i - 1].At > entry.At) i--;
            entries.Insert(i, entry);
        }

        internal override void Apply(float position)
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!active) return;
                if (position < e.At) continue;
                if (e.Callback != null)
                {
                    // Each callback fires only once here, even if the sequence restarts or loops,
                    // whereas DOTween fires sequence callbacks again on every loop.
                    if (e.Fired) continue;
                    e.Fired = true;
                    e.Callback();
                }
                else if (e.Tween.active)
                {
                    if (e.Tween.TargetGone())
                    {
                        e.Tween.active = false;
                        continue;
                    }
                    if (e.Tween.completed) continue;
                    e.Tween.Goto(position - e.At);
                }
            }
        }
    }
}
