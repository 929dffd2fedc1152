// Stand-in for Unity's Screen and SystemInfo (UnityEngine): values the host sets through
// UnityHost.SetScreen / SetDevice.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get; internal set; } = 400f;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; internal set; } = 4096;
        public static int processorFrequency { get; internal set; } = 2000;
        public static int graphicsShaderLevel { get; internal set; } = 50;
    }
}
