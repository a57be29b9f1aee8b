// Stand-in for Unity's runtime services: Time, Input (touches handed on by the host), Screen, Application,
// SceneManager, PlayerPrefs (kept in a plain file), Debug (standard output) and Analytics (logs the event).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>This frame's touches; the host sets them before the frame and they clear after it.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// These values are fixed at 1920 by 1080 and 400 dpi unless the host sets them, whereas
        /// Unity reports the actual display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 400;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

        public static void Quit() => EngineHost.QuitRequested = true;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Debug
    {
        static void Write(string prefix, string message, string stack, LogType type)
        {
            Console.WriteLine(prefix + message + (Environment.GetEnvironmentVariable("STACK") != null && stack != "" ? "\n" + stack : ""));
            Application.RaiseLog(message, stack, type);
        }
        public static void Log(object message) => Write("", message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogWarning(object message) => Write("Warning: ", message?.ToString(), "", LogType.Warning);
        public static void LogError(object message) => Write("Error: ", message?.ToString(), "", LogType.Error);
        public static void LogException(Exception e) => Write("", e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the prefs: $PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder.</summary>
        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                    }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // The whole file is rewritten on every set here, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Save();
        }

        static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Value is int i
            ? "int\t" + kv.Key + "\t" + i.ToString(CultureInfo.InvariantCulture)
            : "float\t" + kv.Key + "\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)));

        public static IReadOnlyDictionary<string, object> All => Values;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Batching is a rendering optimisation: nothing to do without a renderer. Unity walks the given
        /// array, so a null one throws there as here.</summary>
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
            if (gos == null) throw new NullReferenceException("Object reference not set to an instance of an object");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// The mode passed is always Single here, whereas Unity passes the mode the scene was
        /// actually loaded with.
        /// </summary>
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveScene };
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// This stub only logs the event and always returns Ok, whereas Unity Analytics sends it
        /// and can return other results, such as a disabled or uninitialised service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + customEventName + ": " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
