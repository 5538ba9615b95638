// Stand-in for Unity's Screen, SystemInfo and Application (fixed values set by the host); no rendering, physics or sound.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Screen
    {
        public static int width => 1080;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Headless PC (x86_64)";
    }

    public static class Application
    {
        internal static int s_TargetFrameRate = -1;

        [Obsolete("Use SceneManager to determine what scenes have been loaded")]
        public static string loadedLevelName => SceneManager.GetActiveScene().name;

        public static RuntimePlatform platform => Engine.s_Platform;

        public static int targetFrameRate { get => s_TargetFrameRate; set => s_TargetFrameRate = value; }
    }
}
