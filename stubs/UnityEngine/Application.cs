// Stand-in for Unity's Application: levels are the host's builders in Engine.Levels.
namespace UnityEngine
{
    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Engine.Levels.Count; } }

        public static void LoadLevel(int level)
        {
            Engine.Load(level);
        }

        public static void LoadLevelAsync(int level)
        {
            Engine.Load(level);
        }

        /// <summary>The stand-in holds no licence.</summary>
        public static bool HasProLicense()
        {
            return false;
        }

        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }
}
