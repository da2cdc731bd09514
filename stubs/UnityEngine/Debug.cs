// Stand-in for UnityEngine.Debug and Time: the log goes to standard output (warnings and errors to standard
// error) and to Application.logMessageReceived; game time is advanced by the player loop.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Log, LogWarning and LogError give the log handler an empty stack trace in this stub,
        /// while Unity by default hands it the calling stack.
        /// </summary>
        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, "");
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.Report(text, stackTrace, type);
        }
    }

    public static class Time
    {
        static double now;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static double timeAsDouble => now;

        internal static void Advance(float dt) { deltaTime = dt; now += dt; }
        internal static void Reset() { now = 0; deltaTime = 0; }
    }
}
