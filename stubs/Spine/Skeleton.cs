// Stand-in for Spine's Skeleton (Spine runtime): the game only keeps a reference; it holds its SkeletonData.
namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; private set; }
    }
}
