// Stand-in for Unity's Debug: every message goes to Application.logMessageReceived(Threaded).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Application.CallLog(Text(message), LogType.Log);

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Application.CallLog(Text(message), LogType.Warning);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Application.CallLog(Text(message), LogType.Error);

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) =>
            Application.CallLog($"{exception.GetType().Name}: {exception.Message}", LogType.Exception, exception.StackTrace);

        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition)
        {
            if (!condition) Application.CallLog("Assertion failed", LogType.Assert);
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Application.CallLog(Text(message), LogType.Assert);
        }

        public static void Break()
        {
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }
}
