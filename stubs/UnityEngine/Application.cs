// Stand-in for UnityEngine.Application: the log event and the data folder, which the setting
// GAME_DATA_PATH points at (a folder under the working directory by default).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Report(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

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
