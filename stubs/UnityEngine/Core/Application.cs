// Stand-in for the Unity engine's Application. GAME_PLATFORM sets the platform (default Android), the
// PlayerPrefs file (GAME_PREFS) sets where persistentDataPath lies.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                string setting = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                return !string.IsNullOrEmpty(setting) && Enum.TryParse(setting, out p) ? p : RuntimePlatform.Android;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Unlike Unity, which ends the player, this only logs and sets Engine.QuitRequested.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineStub.Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
