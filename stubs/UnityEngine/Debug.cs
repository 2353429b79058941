// Stand-in for Unity's engine (not Unity): Debug; messages go to Player.log in the working directory, errors also to stderr.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static StreamWriter log;

        static void Write(string line, bool error)
        {
            log ??= new StreamWriter(Path.Combine(Directory.GetCurrentDirectory(), "Player.log"), true) { AutoFlush = true };
            log.WriteLine(line);
            if (error) Console.Error.WriteLine(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null", false);
        public static void LogWarning(object message) => Write("Warning: " + message, false);
        public static void LogError(object message) => Write("Error: " + message, true);
        public static void LogException(Exception exception) => Write("Exception: " + exception, true);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
