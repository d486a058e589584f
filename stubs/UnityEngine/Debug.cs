// Stand-in for Unity's Debug: every message goes to Application.logMessageReceived(Threaded).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Application.CallLog(Text(message), LogType.Log);

        public static void LogWarning(object message) => Application.CallLog(Text(message), LogType.Warning);

        public static void LogError(object message) => Application.CallLog(Text(message), LogType.Error);

        /// <summary>
        /// The context object is dropped here, while Unity attaches it to the log entry so the
        /// editor can select it.
        /// </summary>
        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) =>
            Application.CallLog($"{exception.GetType().Name}: {exception.Message}", LogType.Exception, exception.StackTrace);

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
