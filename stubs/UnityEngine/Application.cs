// Stand-in for Unity's Debug, Application, Screen and the platform enums. The host (Player) or a
// test sets the platform, the screen and the save folder. Debug.Log* print to standard output and
// reach the callback given to Application.RegisterLogCallback.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            s_InLog = true;
            string prefix = type == LogType.Log ? "" : type.ToString().ToUpperInvariant() + ": ";
            Console.WriteLine(prefix + text);
            Application.LogCallback callback = Application.s_LogCallback;
            if (callback != null)
                callback(text, type == LogType.Log ? string.Empty : Environment.StackTrace, type);
            s_InLog = false;
        }

        /// <summary>True while a Debug.Log reaches the log callback, so the console prints it once.</summary>
        [ThreadStatic] internal static bool s_InLog;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void DebugBreak() { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogCallback;

        public static RuntimePlatform platform { get; set; }
        public static string persistentDataPath { get; set; }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static int targetFrameRate { get; set; }

        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool isQuitting { get; set; }

        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            isQuitting = true;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
    }
}
