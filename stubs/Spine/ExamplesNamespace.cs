// Stand-in for Spine's example scripts namespace (Spine.Unity.Examples): the game only imports it, so it holds a marker.
namespace Spine.Unity.Examples
{
    internal static class ExamplesNamespaceMarker
    {
    }
}
