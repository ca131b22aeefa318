// Stand-in for UnityEngine's Application, Time, Screen, SystemInfo and Debug (Unity itself is not here).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel = -1;

        /// <summary>
        /// All three paths are the same folder here. Unity gives each of them its own location.
        /// </summary>
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string temporaryCachePath { get { return EngineHost.DataPath; } }
        public static string streamingAssetsPath { get { return EngineHost.DataPath + "/StreamingAssets"; } }

        /// <summary>
        /// These are fixed values. Unity reports the real platform, whether it runs in the editor,
        /// and the version set for the build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.NetworkReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return s_loadedLevel; } }

        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.LoadLevelAsync(levelName); }

        public static void Quit() { EngineHost.QuitRequested = true; }

        /// <summary>
        /// Does nothing here. Unity opens the URL in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static float s_time, s_unscaledTime, s_deltaTime, s_unscaledDeltaTime;
        static int s_frameCount;
        internal static float s_levelLoadTime;

        public static float time { get { return s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        /// <summary>
        /// Not smoothed here: it equals deltaTime. Unity returns a smoothed value.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_frameCount; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame(float dt)
        {
            s_frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += dt;
        }

        internal static void ResetClock()
        {
            s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_levelLoadTime = 0f;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once and fullscreen is ignored. Unity applies a new
            // resolution only when the current frame ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return EngineHost.DeviceId; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void Log(object message, Object context) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogError(object message, Object context) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static bool isDebugBuild { get { return true; } }

        static void Write(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
