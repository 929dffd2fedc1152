// Stand-in only (no Unity counterpart): the Base part of UnityHost, the host's hooks for screen,
// device, mouse, touches and the persistent data folder.
namespace UnityEngine
{
    public static partial class UnityHost
    {
        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        public static void SetDevice(int memoryMB, int processorMHz, int shaderLevel)
        {
            SystemInfo.systemMemorySize = memoryMB;
            SystemInfo.processorFrequency = processorMHz;
            SystemInfo.graphicsShaderLevel = shaderLevel;
        }

        // Pressing (down after up) makes Input.GetMouseButtonDown(0) true until the end of the frame.
        public static void SetMouse(Vector3 pos, bool down)
        {
            Input.InternalSetMouse(pos, down);
        }

        // No arguments: no touches.
        public static void SetTouches(params Touch[] touches)
        {
            Input.InternalSetTouches(touches);
        }

        // Application.persistentDataPath; PlayerPrefs reloads from the new folder on next use.
        public static string PersistentDataPath
        {
            set { Application.persistentDataPath = value; }
        }
    }
}
