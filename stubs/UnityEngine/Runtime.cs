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
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static float fixedTime { get { return time; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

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
        LogType filterLogType { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public LogType filterLogType { get; set; } = LogType.Log;
        }

        public static ILogger unityLogger { get; } = new Logger();
        public static ILogger logger { get { return unityLogger; } }
        public static bool isDebugBuild { get { return false; } }

        /// <summary>Where the game's log lines go; nowhere unless the host or a test sets it.</summary>
        public static Action<LogType, string> Sink;

        static void Write(LogType type, object message)
        {
            if (unityLogger.logEnabled) Sink?.Invoke(type, message?.ToString() ?? "Null");
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Engine.Report(exception); }
        public static void LogException(Exception exception, Object context) { Engine.Report(exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
        German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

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

        public static string temporaryCachePath { get { return Path.Combine(dataPath, "cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2019.4"; } }
        public static string identifier { get { return "com.game.tennis"; } }
        public static string productName { get { return "Tennis"; } }
        public static string companyName { get { return "Company"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }

        /// <summary>Every URL the game asked to open (no browser here).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        public static void Quit() { Engine.RequestQuit(); }

        public static void Quit(int exitCode) { Engine.RequestQuit(); }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string deviceName { get { return "Stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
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
        public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static bool[] mouseButtonsDown = new bool[3];
        public static bool[] mouseButtonsUp = new bool[3];

        internal static void ResetState()
        {
            touches = new Touch[0];
            KeysDown.Clear();
            KeysHeld.Clear();
            mousePosition = Vector3.zero;
            mouseButtons = new bool[3];
            mouseButtonsDown = new bool[3];
            mouseButtonsUp = new bool[3];
        }

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKey { get { return KeysHeld.Count > 0; } }
        public static bool anyKeyDown { get { return KeysDown.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return KeysHeld.Contains(key); }
        public static bool GetKeyDown(string key) { return false; }
        public static bool GetMouseButton(int b) { return mouseButtons[b]; }
        public static bool GetMouseButtonDown(int b) { return mouseButtonsDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseButtonsUp[b]; }
        public static float GetAxis(string axis) { return 0f; }
        public static bool GetButtonDown(string button) { return false; }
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
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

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

        /// <summary>Lets the host give a prefab its contents (e.g. the components that PhotonNetwork.Instantiate needs).</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        /// <summary>A prefab: an asset GameObject outside every scene (no life cycle until instantiated).</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true) { isBlank = true };
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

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

        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDoneValue = true }; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
        public MultilineAttribute(int lines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
