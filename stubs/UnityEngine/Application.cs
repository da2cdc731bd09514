// Stand-in for UnityEngine.Application: the log event, the data folder (the setting GAME_DATA_PATH
// points at it; a folder under the working directory by default), the app's version, the system
// language (English), and the addresses OpenURL was asked to open and Quit, which are recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Report(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static string version => AndroidJavaObject.VersionName;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>The addresses the game opened, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool isQuitting { get; internal set; }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("Open URL: " + url);
        }

        public static void Quit() => isQuitting = true;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(path);
                return Path.GetFullPath(path);
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The languages the game names, with Unity's numbers.</summary>
    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30,
        Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
}
