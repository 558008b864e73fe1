// Stand-in for Unity's Time: each frame the Engine advances it by a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelStart; } }
        public static float fixedTime { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return Engine.FrameCount; } }
        static float s_LevelStart;

        internal static void Advance(float step) { deltaTime = step * timeScale; time += step; }
        internal static void LevelLoaded() { s_LevelStart = time; }
        internal static void Reset() { time = 0; deltaTime = 0; s_LevelStart = 0; }
    }
}
