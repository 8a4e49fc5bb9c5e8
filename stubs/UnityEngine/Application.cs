// Stand-in for the Unity engine: Application, Time, Screen, Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, tvOS = 31 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string bundleIdentifier => "com.cricketchallenge";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>NotReachable when GAME_OFFLINE=1, else ReachableViaLocalAreaNetwork.</summary>
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>GAME_DATA_DIR (read on each call), else ./gamedata; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Only prints a line here; Unity opens the URL in the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);

        /// <summary>Sets Engine.QuitRequested; the host ends the program.</summary>
        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLoad = name;
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
    }

    /// <summary>Simulated time: 60 frames per second.</summary>
    public static class Time
    {
        public static float time => Engine.frameCount * Engine.DeltaTime;
        public static float deltaTime => Engine.DeltaTime;
        /// <summary>
        /// Equals deltaTime in this stub, as each frame is a fixed 1/60 s; Unity smooths it.
        /// </summary>
        public static float smoothDeltaTime => Engine.DeltaTime;
        public static float timeSinceLevelLoad => time - Engine.levelLoadTime;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity gives the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Writes one line per call to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
