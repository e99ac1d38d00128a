// Stand-in for UnityEngine.Time: simulated time that advances a fixed 1/60 s each frame.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 60f;

        public static float deltaTime => FrameStep;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
