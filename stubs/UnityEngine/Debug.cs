// Stand-in for Unity's Debug and ILogger: writes to standard output unless Debug.logger.logEnabled is false.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger logger { get; } = new Logger();
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Writes the message to standard output with an "Error: " prefix, where Unity logs it to
        /// its console at error level.
        /// </summary>
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        static void Write(string s) { if (logger.logEnabled) Console.WriteLine(s); }
    }
}
