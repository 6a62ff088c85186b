// Stand-in for UnityEngine.Time (Unity engine, not available outside Unity): set by Host.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
