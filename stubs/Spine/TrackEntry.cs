// Stand-in for Spine's TrackEntry (Spine runtime): one animation playing or queued on a track of an AnimationState.
namespace Spine
{
    public class TrackEntry
    {
        internal float Delay;
        // TrackTime of the current entry at which this queued entry replaces it.
        internal float StartAt;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; private set; }

        public bool Loop { get; set; }

        // Seconds this entry has been current (may be set, e.g. to start at a random point).
        public float TrackTime { get; set; }
    }
}
