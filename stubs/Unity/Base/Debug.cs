// Stand-in for Unity's Debug (UnityEngine): log calls write tagged lines to Console.Out.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("log", message);
        }

        public static void LogError(object message)
        {
            Write("error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("exception", exception);
        }

        private static void Write(string tag, object message)
        {
            Console.Out.WriteLine("[" + tag + "] " + (message == null ? "Null" : message.ToString()));
            Console.Out.Flush();
        }
    }
}
