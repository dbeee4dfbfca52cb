// Stand-in for the game engine's API (UnityEngine): Time, the frame clock that EngineLoop advances.
namespace UnityEngine
{
    /// <summary>Scaled game time; timeScale 0 stops time, fixed steps, timed waits and invokes.</summary>
    public static class Time
    {
        public static float time { get { return (float)EngineLoop.s_Time; } }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
