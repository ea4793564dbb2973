// Stands in for UnityEngine.Application: frame rate, network reachability, data paths, quit (the player ends: no frame plays after it until Frame.Reset).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // the stand-in's ad service is local, so it is always reachable
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : env;
            }
        }

        // set by Quit: the player has ended
        internal static bool HasQuit;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            HasQuit = true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
