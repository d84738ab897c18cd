// Stand-in for Unity's engine (UnityEngine): time, logging, the application, screen and input, PlayerPrefs (a file
// in persistentDataPath, written on Save and on quit), Resources (blank assets), the attributes the game puts on its
// fields, and UnityException.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime services. Time advances only when Advance is called, by
    /// Engine.FrameStep scaled by timeScale. Log lines reach only Debug.Sink. The platform and
    /// screen are fixed values, and URLs are recorded rather than opened. PlayerPrefs live in a
    /// JSON file under persistentDataPath, which is reloaded after that path changes. Resources
    /// builds blank assets and caches them by path and type.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Time
    {
        static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }

        static float levelLoadTime;

        internal static void ResetClock()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameStep;
            deltaTime = Engine.FrameStep * scale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        /// <summary>Where the game's log lines go; nowhere unless the host or a test sets it.</summary>
        public static Action<LogType, string> Sink;

        static void Write(LogType type, object message)
        {
            // Unity also writes to its console and log file. Here a line goes only to Sink, and is
            // dropped when Sink is unset.
            if (unityLogger.logEnabled) Sink?.Invoke(type, message?.ToString() ?? "Null");
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        /// <summary>The folder the host sets ($GAME_DATA, default ./save).</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = Path.GetFullPath(value);
                PlayerPrefs.Forget();
            }
        }

        /// <summary>
        /// Fixed values: Unity reports the editor state and the platform the game actually runs on.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }

        /// <summary>Every URL the game asked to open (no browser here).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Nothing is opened; the URL is only appended to OpenedUrls.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, whereas Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
        Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow,
        RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>No touches and no keys unless a test sets them.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        internal static void ResetState()
        {
            touches = new Touch[0];
            KeysDown.Clear();
        }

        public static bool anyKeyDown { get { return KeysDown.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
    }

    /// <summary>Player preferences: a JSON file in persistentDataPath, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> values;

        internal static void Forget() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                var path = Path.Combine(Application.persistentDataPath, FileName);
                if (File.Exists(path))
                {
                    var stored = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path));
                    foreach (var kv in stored)
                        values[kv.Key] = kv.Value is long l ? (object)(int)l : kv.Value is double d ? (object)(float)d : kv.Value;
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }

    /// <summary>The game's Resources folder is not shipped: every asset loads as a blank one (a blank prefab for GameObject).</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static void Forget() { loaded.Clear(); }

        /// <summary>A prefab: an asset GameObject outside every scene (no life cycle until instantiated).</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true) { isBlank = true };
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Unity returns null when nothing exists at the path. Here an asset is made for any path,
        /// and null comes only for an abstract type that has no concrete type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (prefabs.TryGetValue(path, out var prefab)) return prefab;
                if (type == typeof(Object)) type = typeof(GameObject);
            }
            if (loaded.TryGetValue((path, type), out var cached)) return cached;
            Object asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) asset = NewPrefab(name);
            else if (typeof(Component).IsAssignableFrom(type)) asset = NewPrefab(name).GetComponent(type);
            else
            {
                var concrete = type.IsAbstract ? Engine.ConcreteFor(type) : type;
                if (concrete == null) return null;
                asset = (Object)Activator.CreateInstance(concrete, true);
                asset.name = name;
            }
            loaded[(path, type)] = asset;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
