// Stand-in for UnityEngine.Debug: log lines go to standard output and to Host.Logs.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");

        /// <summary>
        /// A null message gives "Warning: " with no text here, while Unity writes Null.
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: " + message);

        public static void LogError(object message) => Write("Error: " + message);

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Write("Exception: " + exception);
        }

        private static void Write(string line)
        {
            Host.Logs.Add(line);
            Console.WriteLine(line);
        }
    }
}
