// Stands in for UnityEngine.Application, RuntimePlatform, SystemLanguage and LogType.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine {
    public enum RuntimePlatform {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        LinuxPlayer = 13,
    }

    public enum SystemLanguage {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        ChineseSimplified = 40,
    }

    public enum LogType { Error = 0, Log = 3, Exception = 4 }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        internal static string s_LoadedLevelName = "";
        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        /// <summary>
        /// Fixed true, unlike Unity in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Gives only the player value for the host OS, never an editor or iPhone value as Unity
        /// can.
        /// </summary>
        public static RuntimePlatform platform {
            get {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }

        /// <summary>
        /// Prints the URL instead of opening it, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}
