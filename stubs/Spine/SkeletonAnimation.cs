// Stand-in for Spine's SkeletonAnimation (Spine.Unity): the world-space skeleton component.
namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonComponent
    {
    }
}
