// Stand-in for Spine's SkeletonGraphic (Spine.Unity): the UI (canvas) skeleton component.
namespace Spine.Unity
{
    public class SkeletonGraphic : SkeletonComponent
    {
    }
}
