// Stand-in for Unity's Time: game time runs in fixed steps of the loop (Engine).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static float levelStart;
        public static float time { get; internal set; }
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
    }
}
