// Stand-in for the Unity engine (UnityEngine): Time (simulated), Random (seedable), Input (from the driver), Screen, Application, Handheld, Debug, PlayerPrefs. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledTime, fixedTimeNow, unscaled, dt, udt;
        internal static bool inFixed;
        public static float time => inFixed ? fixedTimeNow : scaledTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => udt;
        public static float unscaledTime => unscaled;
        /// <summary>
        /// Unlike Unity, where this is real time that moves on even during a frame, this stub gives
        /// the sum of the simulated frame times, so it stays the same for the whole frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaled;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            udt = frame;
            dt = frame * timeScale;
            unscaled += udt;
            scaledTime += dt;
        }
        /// <summary>Starts the next fixed step if fixed time lags behind the frame's time.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedTimeNow + fixedDeltaTime > scaledTime + 1e-6f) return false;
            fixedTimeNow += fixedDeltaTime;
            return true;
        }
        internal static void Reset()
        {
            scaledTime = fixedTimeNow = unscaled = dt = udt = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>An int in [min, max) (min when the range is empty).</summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : max < min ? rng.Next(max + 1, min + 1) : min;
        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Stationary }

    public struct Touch { public TouchPhase phase; }

    public static class Input
    {
        internal static readonly Queue<(bool? down, Vector2 pos)> pointerEvents = new Queue<(bool?, Vector2)>();
        internal static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, pressed, released;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        /// <summary>On a phone the held pointer is one touch.</summary>
        public static int touchCount => held && Application.isMobilePlatform ? 1 : 0;
        /// <summary>The held pointer as a touch: it begins on the frame of the press.</summary>
        public static Touch GetTouch(int index) => new Touch { phase = pressed ? TouchPhase.Began : TouchPhase.Stationary };
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Takes the driver's input for this frame: moves, and at most one press or release.</summary>
        internal static void BeginFrame()
        {
            pressed = released = false;
            while (pointerEvents.Count > 0)
            {
                var (down, pos) = pointerEvents.Peek();
                if (down != null && (pressed || released)) break;
                pointerEvents.Dequeue();
                mousePosition = pos;
                if (down == true) { pressed = true; held = true; }
                else if (down == false) { released = true; held = false; }
            }
            keysDown.Clear();
            keysDown.UnionWith(keysPending);
            keysPending.Clear();
        }
        internal static void Reset()
        {
            pointerEvents.Clear(); keysPending.Clear(); keysDown.Clear();
            held = pressed = released = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size here stays at whatever the driver sets, 1920 by 1080 unless changed,
        /// while Unity reports the real display's size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isEditor => false;
        /// <summary>
        /// This only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
        /// <summary>Logged; the player ends after the current frame (Driver.QuitRequested).</summary>
        public static void Quit() { Debug.Log("Application.Quit"); Driver.QuitRequested = true; }
    }

    public static class Handheld
    {
        /// <summary>
        /// This only logs, while Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            string tag = type switch { LogType.Log => "log", LogType.Warning => "warning", _ => "error" };
            Console.WriteLine($"[{tag}] {text}");
            Driver.RaiseLogged(type, text);
        }
    }

    /// <summary>Kept for the run; written to Driver.PrefsFile (when set) on every change, read from it on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> store;

        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store != null) return store;
                string file = Driver.PrefsFile;
                string text = file != null && File.Exists(file) ? File.ReadAllText(file) : "";
                // an empty file is an empty store
                store = string.IsNullOrWhiteSpace(text) ? new Dictionary<string, JsonElement>()
                    : JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text);
                return store;
            }
        }
        static void Set(string key, object value)
        {
            Store[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save()
        {
            if (Driver.PrefsFile != null && store != null) File.WriteAllText(Driver.PrefsFile, JsonSerializer.Serialize(store));
        }
        internal static void Reset() => store = null;

        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
    }
}
