// Stand-in for Unity's Canvas and CanvasGroup (UnityEngine). CanvasGroup's interactable and
// blocksRaycasts gate UnityHost.Click.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Rendering
{
    // Only so the game's `using UnityEngine.Rendering;` has a namespace to name.
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
