// Stand-in for Unity's LayerMask (UnityEngine): layer bit mask and the built-in layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        private int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask._mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Names.Length; i++)
            {
                if (Names[i] != null && Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

    }
}
