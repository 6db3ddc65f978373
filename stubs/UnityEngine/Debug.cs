// Part of the stand-in for the Unity engine: Debug, writing to the console and to UnityHost.Log.
using System;

namespace UnityEngine
{
    /// <summary>Log lines: "message", "Warning: message", "Error: message".</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// Context unused; Unity links entries to it.
        /// </summary>
        public static void LogWarning(object message, Object context = null) { Write("Warning: ", message); }
        public static void LogError(object message, Object context = null) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            string line = kind + (message ?? "Null");
            Console.WriteLine(line);
            UnityHost.Log.Add(line);
        }
    }
}
