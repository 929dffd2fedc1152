// Stand-in for Spine's Animation (Spine runtime): a named animation with a duration in seconds; no timelines.
namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public float Duration { get; set; }
    }
}
