// Stand-in for Unity's Application: the save folder from GAME_DATA_PATH, the Assets folder, Quit and the log callbacks.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        private static string _persistentDataPath;
        private static string _assetsPath;

        /// <summary>The save folder: GAME_DATA_PATH when set, else ~/.local/share/Game.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath != null) return _persistentDataPath;
                // Unity derives this path from the company and product names and offers no setter;
                // here GAME_DATA_PATH or a fixed folder under the home folder is used, created on
                // each read, and the setter at the end overrides both.
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                var path = string.IsNullOrEmpty(env)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game")
                    : env;
                Directory.CreateDirectory(path);
                return path;
            }
            set => _persistentDataPath = value;
        }

        /// <summary>The project's Assets folder; found upwards from the working folder unless set.</summary>
        public static string dataPath
        {
            get
            {
                if (_assetsPath != null) return _assetsPath;
                for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "Assets");
                    if (Directory.Exists(candidate)) return _assetsPath = candidate;
                }
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "Assets");
                    if (Directory.Exists(candidate)) return _assetsPath = candidate;
                }
                return _assetsPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
            set => _assetsPath = value;
        }

        public static string version => ProjectSettings.Get("bundleVersion", "0.0.0");
        public static string identifier => ProjectSettings.Get("applicationIdentifier", "");
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineLoop.Quit();

        /// <summary>
        /// Only logs the address, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"[Application.OpenURL] {url}");

        internal static void CallLog(string condition, LogType type, string stackTrace = "")
        {
            logMessageReceived?.Invoke(condition, stackTrace ?? "", type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace ?? "", type);
        }
    }
}
