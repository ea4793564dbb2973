// Stands in for Spine's TrackEntry: one animation playing (or queued) on a track, its time and its Complete event.
namespace Spine
{
    public class TrackEntry
    {
        private readonly Animation animation;
        internal readonly bool loop;
        internal float trackTime;
        // for a queued entry: seconds after the previous entry's start
        internal float delay;
        internal TrackEntry next;

        /// <summary> Raised when a non-looping entry reaches its end, and at the end of every loop of a looping one. </summary>
        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }

        public Animation Animation { get { return animation; } }

        /// <summary> The animation has played to its end at least once. </summary>
        public bool IsComplete { get { return trackTime >= animation.duration; } }

        internal void OnComplete()
        {
            if (Complete != null) Complete(this);
        }
    }
}
