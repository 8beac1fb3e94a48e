// Stand-in for the Unity engine's device side: screen, time, input, application, log and handheld.
// The host sets the screen size, presses keys and places touches; logs and app calls print.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 800;

        public static int height { get; set; } = 1280;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton7 = 337,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Touch[] touches = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        // Host-facing: the key reads as pressed during the next frame only.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // Host-facing: these touches are reported until the next call.
        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches;
        }

        internal static void ClearKeys()
        {
            keysDown.Clear();
        }
    }

    public static class Application
    {
        public static bool isQuitting { get; private set; }

        // The app's package name; the host may set another.
        public static string identifier { get; set; } = "com.example.match3";

        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Unlike Unity, which closes the player, this only prints and sets isQuitting; nothing
        /// here stops the host from calling Engine.Frame again.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            isQuitting = true;
        }

        /// <summary>
        /// This prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Handheld
    {
        // There is no shader cache here.
        public static void ClearShaderCache()
        {
        }
    }
}
