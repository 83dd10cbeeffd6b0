// Stands in for UnityEngine.Debug: prints to stdout and raises Application.logMessageReceived.
using System;

namespace UnityEngine {
    public static class Debug {
        static void Write(LogType type, string message, string stackTrace) {
            string prefix = type == LogType.Log ? "" : type == LogType.Exception ? "Exception: " : "Error: ";
            // Output goes only to standard output, not to a log file as in a Unity player.
            Console.WriteLine(prefix + message);
            Application.RaiseLog(message, stackTrace, type);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), Environment.StackTrace); }

        public static void LogException(Exception exception) {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

    }
}
