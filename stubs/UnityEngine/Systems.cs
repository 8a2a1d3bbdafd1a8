// A stand-in for the Unity engine: Input, Time, Application, Resources, Debug, the quality and cursor
// settings, and the SceneManager. The host or a test sets the input before each frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        static readonly HashSet<string> Held = new HashSet<string>();
        static readonly HashSet<string> Down = new HashSet<string>();
        static readonly HashSet<string> Up = new HashSet<string>();
        static Touch[] _touches = new Touch[0];

        /// <summary>
        /// This property is settable so that the host can feed it; Unity's is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } set { _touches = value ?? new Touch[0]; } }

        public static int touchCount { get { return _touches.Length; } }

        /// <summary>Sets a virtual axis, as the host's keys move it.</summary>
        public static void SetAxis(string name, float value) { Axes[name] = value; }

        /// <summary>Holds or releases a button or key; down and up last only for the frame of the change.</summary>
        public static void SetButton(string name, bool held)
        {
            if (held && Held.Add(name)) Down.Add(name);
            else if (!held && Held.Remove(name)) Up.Add(name);
        }

        /// <summary>
        /// An axis that was never set reads as 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static bool GetButton(string buttonName) { return Held.Contains(buttonName); }

        public static bool GetButtonDown(string buttonName) { return Down.Contains(buttonName); }

        public static bool GetButtonUp(string buttonName) { return Up.Contains(buttonName); }

        public static bool GetKeyDown(string name) { return Down.Contains(name); }

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
        }

        internal static void Clear()
        {
            Axes.Clear();
            Held.Clear();
            EndFrame();
            _touches = new Touch[0];
        }
    }

    public static class Time
    {
        /// <summary>One frame of the host: 1/30 s.</summary>
        public const float FrameStep = 1f / 30f;

        public static float timeScale = 1f;

        /// <summary>
        /// This is a fixed step scaled by timeScale, whereas Unity measures the real duration of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return FrameStep * timeScale; } }

        public static float unscaledDeltaTime { get { return FrameStep; } }

        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Set by Quit: the host ends its run.</summary>
        public static bool HasQuit { get; internal set; }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>A writable folder; the environment variable PERSISTENT_DATA_PATH points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Caravan");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { HasQuit = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        /// <summary>A file under Resources at that path, of any extension, gives a blank placeholder asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            path = path.Replace('\\', '/');
            string key = typeof(T).Name + ":" + path;
            if (Loaded.TryGetValue(key, out Object found)) return (T)found;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(folder)) return null;
            foreach (string candidate in Directory.GetFiles(folder))
                if (Path.GetFileNameWithoutExtension(candidate) == file)
                {
                    var asset = (T)Activator.CreateInstance(typeof(T), true);
                    asset.name = file;
                    Loaded[key] = asset;
                    return asset;
                }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " in " + exception.TargetSite?.DeclaringType?.Name + "." + exception.TargetSite?.Name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of this frame, keeping the DontDestroyOnLoad roots.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
    }
}
