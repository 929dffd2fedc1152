// Stand-in for Unity's Time and RuntimeInitializeOnLoadMethodAttribute (UnityEngine). Time advances
// only through UnityHost.Step.
using System;

namespace UnityEngine
{
    public class Time
    {
        /// <summary>
        /// Unlike Unity, this is not switched to fixed-step time inside FixedUpdate.
        /// </summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
