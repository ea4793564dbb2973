// Stands in for Spine's AnimationState: plays animations by track, queues the next ones, raises Complete as time passes.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        // Complete events waiting to be raised at the end of an update
        private readonly List<TrackEntry> pending = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }

        public float TimeScale { get; set; } = 1;

        /// <summary> Plays the animation now on the track, dropping what was playing and queued there. </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(data.SkeletonData.FindAnimation(animationName), loop);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary> Queues the animation after the track's current entry, to start delay seconds after that entry's start (the game gives a delay > 0). </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(data.SkeletonData.FindAnimation(animationName), loop);
            entry.delay = delay;
            GetCurrent(trackIndex).next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary> Drops the events not yet raised. </summary>
        public void ClearListenerNotifications()
        {
            pending.Clear();
        }

        /// <summary> Moves every track on by delta seconds (times the state's time scale), then raises the events. </summary>
        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float before = entry.trackTime;
                entry.trackTime += delta;
                while (true)
                {
                    QueueCompletes(entry, before, entry.trackTime);
                    TrackEntry next = entry.next;
                    if (next == null || entry.trackTime < next.delay) break;
                    float over = entry.trackTime - next.delay;
                    entry.next = null;
                    next.trackTime = over;
                    tracks[i] = next;
                    entry = next;
                    before = 0;
                }
            }
            while (pending.Count > 0)
            {
                TrackEntry entry = pending[0];
                pending.RemoveAt(0);
                entry.OnComplete();
            }
        }

        private void QueueCompletes(TrackEntry entry, float before, float after)
        {
            float duration = entry.Animation.duration;
            if (duration <= 0) return;
            if (entry.loop)
            {
                int count = (int)(after / duration) - (int)(before / duration);
                for (int c = 0; c < count; c++) pending.Add(entry);
            }
            else if (before < duration && after >= duration)
            {
                pending.Add(entry);
            }
        }
    }
}
