// Stand-in for Unity's static services: Time, Application, PlayerPrefs (kept in a file under
// Application.persistentDataPath), Resources (the prefabs the example registers; the folder of the game's data
// files), Debug, Input (keys the console presses), Screen, the serialization attributes, and SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void ResetClock() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>The save folder: the environment variable GAME_DATA_PATH, else "persistent" beside the program; settable.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.Forget(); }
        }
        /// <summary>
        /// Only writes the URL to the log. Unity's OpenURL hands it to the system to open, for
        /// example in a browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => Engine.Quit();
        /// <summary>
        /// Writes a zero-byte file under persistentDataPath, where Unity's CaptureScreenshot saves
        /// a PNG image of the rendered frame.
        /// </summary>
        public static void CaptureScreenshot(string file) => File.WriteAllBytes(Path.Combine(persistentDataPath, file), new byte[0]);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Forget() => values = null;
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        /// <summary>
        /// Each SetInt or SetString rewrites the whole file at once. Unity keeps changes in memory
        /// and writes them to disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        public static void SetInt(string key, int v) => Set(key, v.ToString());
        public static void SetString(string key, string v) => Set(key, v ?? "");
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Registers an asset under a Resources path (the example's prefabs and art).</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        /// <summary>The folder of data files shipped with the game (src/Resources, copied beside the program).</summary>
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The asset registered under the path, or null (the scripts load only registered prefabs).</summary>
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message);
        public static void LogWarning(object message) => Engine.Log.WriteLine("Warning: " + message);
        public static void LogError(object message) => Engine.Log.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, RightArrow, LeftArrow, Menu
    }
    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        /// <summary>Presses a key for the next frame (the console's "key" command).</summary>
        public static void PressKey(KeyCode k) => Engine.keysDown.Add(k);
        public static bool GetKeyDown(KeyCode k) => Engine.keysDown.Contains(k);
        /// <summary>Holds (true) or lets go (false) the player's touch, read as the left mouse button held (console: "call Input HoldTouch true").</summary>
        public static void HoldTouch(bool held) => touchHeld = held;
        static bool touchHeld;
        public static bool GetMouseButton(int b) => b == 0 && touchHeld;
        /// <summary>
        /// No touches are ever reported here, whereas Unity's touchCount counts fingers on a touch
        /// screen. The player's touch only shows through GetMouseButton(0), driven by HoldTouch.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => default;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string old) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => name != null && name == Engine.CurrentScene;
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string name) => Engine.RequestScene(name);
        public static Scene GetSceneByName(string name) => new Scene { name = Engine.HasScene(name) ? name : null };
        public static bool SetActiveScene(Scene s) => s.isLoaded;
        public static void MoveGameObjectToScene(GameObject g, Scene s) { if (s.name != null) g.dontDestroy = false; }
        /// <summary>
        /// Always returns false and unloads nothing. Unity's UnloadScene returns true when it
        /// unloads the named scene.
        /// </summary>
        public static bool UnloadScene(string name) => false;
    }
}
