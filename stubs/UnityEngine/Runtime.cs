// Stand-in for the Unity engine: time, application, logging, saved settings, input, screen and the
// Resources asset table (filled by the host with EngineHost.Resource).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        /// <summary>
        /// This returns the frame time, the same as deltaTime; in Unity it is a separate fixed
        /// step.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }
        public static float time { get { return EngineHost.time; } }
        public static float timeSinceLevelLoad { get { return EngineHost.time - EngineHost.levelLoadTime; } }
    }

    public static class Application
    {
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// The URL is only recorded for the host; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

    }

    /// <summary>Saved settings, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteAll() { s_Values.Clear(); }
        public static void Save() { }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public enum KeyCode
    {
        None,
        Backspace,
        Escape,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input state that the host sets for one frame (mousePosition stays).</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        internal static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            touches.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
        }

        internal static void Clear()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>The asset table: paths as under a Resources folder, without extension.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

        public static Object Load(string path) { return table.TryGetValue(path, out Object o) ? o : null; }
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            string folder = path.TrimEnd('/') + "/";
            return table.Where(p => (p.Key.StartsWith(folder) || p.Key == path) && type.IsInstanceOfType(p.Value)).Select(p => p.Value).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Nothing is freed here; the call only returns a new operation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>A load asked for during a frame happens at its end.</summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.activeScene, buildIndex = EngineHost.BuildScenes.IndexOf(EngineHost.activeScene) };
        }

        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineHost.BuildScenes[sceneBuildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        internal static void RaiseSceneLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
