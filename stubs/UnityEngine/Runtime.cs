// Stand-in for Unity's runtime services (Time, Input, Screen, Application, SystemInfo, PlayerPrefs, Resources, SceneManager, attributes, enums): not the engine, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    // A device set through Host: a "down" is true only during the frame after the press.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        internal static readonly HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetMouseButton(int button) => mouse.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        internal static void Press<T>(HashSet<T> held, HashSet<T> down, T what, bool pressed)
        {
            if (!pressed) held.Remove(what);
            else if (held.Add(what)) down.Add(what);
        }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); mouseDown.Clear(); }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear(); buttons.Clear(); mouse.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1136 by 640 unless the host sets it, unlike Unity, which reports
        /// the real window or display size.
        /// </summary>
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 640;
    }

    public static class Application
    {
        /// <summary>
        /// Only a flag is set for the host to read and nothing stops, unlike Unity, where Quit
        /// closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// The URL is only recorded for the host, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => Host.OpenedUrls.Add(url);

        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        // Records the name and writes a blank 1x1 PNG where the share code looks for it.
        public static void CaptureScreenshot(string filename)
        {
            Host.Screenshots.Add(filename);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        }
    }

    public static class SystemInfo
    {
        public static readonly string deviceUniqueIdentifier = Convert.ToHexString(
            System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes("device:" + Environment.MachineName))).ToLowerInvariant();
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetString(string key, string value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    // A prefab registered by the host, else a file copied beside the assembly under Resources/.
    public static class Resources
    {
        static readonly Dictionary<string, Object> files = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = null;
            if (World.prefabs.TryGetValue(path, out GameObject prefab) && prefab) o = prefab;
            else if (!files.TryGetValue(path, out o) || !o)
            {
                o = LoadFile(path);
                if (o) files[path] = o;
            }
            return o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        static Object LoadFile(string path)
        {
            string b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            // Only .csv and .txt files are loaded, as TextAssets, and .wav files, as AudioClips
            // holding just the name with no sound data, unlike Unity, which loads any imported
            // asset type with its content.
            foreach (string ext in new[] { ".csv", ".txt" })
                if (File.Exists(b + ext)) return new TextAsset(File.ReadAllText(b + ext)) { name = name };
            if (File.Exists(b + ".wav")) return new AudioClip { name = name };
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new[] { requiredComponent, requiredComponent2 }; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Done at the end of the frame: see World.LoadPendingScene.
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
    }
}
