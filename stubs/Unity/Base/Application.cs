// Stand-in for Unity's Application (UnityEngine): always a playing player build, never the editor.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        public static int targetFrameRate { get; set; } = -1;

        // Set by UnityHost.PersistentDataPath; default: folder "saves" under the current directory.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "saves");
                }
                return _persistentDataPath;
            }
            internal set { _persistentDataPath = value; }
        }
    }
}
