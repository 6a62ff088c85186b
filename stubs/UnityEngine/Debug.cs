// Stand-in for UnityEngine.Debug (Unity engine, not available outside Unity): logs go to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object p_message) => Console.WriteLine(p_message);

        public static void LogWarning(object p_message) => Console.WriteLine($"Warning: {p_message}");

        public static void LogError(object p_message) => Console.WriteLine($"Error: {p_message}");

        public static void LogException(Exception p_exception) => Console.WriteLine($"Exception: {p_exception}");
    }
}
