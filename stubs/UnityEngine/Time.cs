// Part of the stand-in for the Unity engine: game time, advanced by the host's frames.
namespace UnityEngine
{
    /// <summary>Game time; the host's frames advance it.</summary>
    public static class Time
    {
        static double s_time;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_time; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            s_time += dt;
            deltaTime = dt;
            smoothDeltaTime = frameCount == 1 ? dt : smoothDeltaTime + (dt - smoothDeltaTime) * 0.2f;
        }

        internal static void Reset()
        {
            s_time = 0;
            deltaTime = smoothDeltaTime = 0;
            frameCount = 0;
        }
    }
}
