// Stand-in for Unity's Debug console: writes to stderr; no rendering, physics or sound.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
    }
}
