// Stand-ins for UnityEngine.Application, Screen and Handheld. The persistent data folder comes from
// the environment variable PERSISTENT_DATA_PATH (a run points it at its own folder); Quit tells the
// scripts (OnApplicationQuit) and ends the host's loop; Vibrate prints a line.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version { get; internal set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitRequested;

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            PlayerLoop.Broadcast("OnApplicationQuit", null);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi { get; internal set; } = 160f;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
