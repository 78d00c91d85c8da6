// Stand-in for the Unity engine's Debug (console messages), Gizmos (editor-only drawing, which a
// running game never shows) and Screen (the window size, set by the host).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Enabled = true;

        public static void Log(object message)
        {
            Write(message, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(message, "Error: ");
        }

        private static void Write(object message, string prefix)
        {
            if (Enabled)
            {
                Console.WriteLine(prefix + message);
            }
        }
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
