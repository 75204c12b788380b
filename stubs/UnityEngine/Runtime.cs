// Stand-in for the Unity engine (not the engine): time, input set by the host, logging, application,
// screen and display, cursor, render settings, resources, scene loading and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = time = unscaledDeltaTime = 0f; frameCount = 0; }
    }

    public enum KeyCode { None, Space, Escape, LeftControl, UpArrow, DownArrow }

    /// <summary>Input as the host sets it before each frame; "down" and "up" compare with the frame before.</summary>
    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3], lastButtons = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;
        /// <summary>The host's pointer: the object under it, and the UI element under it if any.</summary>
        public static GameObject pointerObject, pointerOverUI;

        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        /// <summary>
        /// An axis that was never set reads 0 here, unlike Unity, which throws for an axis missing
        /// from its input settings. GetAxis and GetAxisRaw both return the set value unchanged,
        /// with none of Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastButtons[button]; }

        internal static void EndFrame() { lastKeys = new HashSet<KeyCode>(keys); lastButtons = (bool[])buttons.Clone(); }
        internal static void Reset()
        {
            keys.Clear(); lastKeys.Clear(); axes.Clear();
            buttons = new bool[3]; lastButtons = new bool[3];
            pointerObject = pointerOverUI = null;
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type) { Application.Report(message == null ? "Null" : message.ToString(), type); }
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool isPlaying = true;
        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool quitRequested;

        /// <summary>
        /// Quit only sets the flag here, whereas Unity ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Listeners always get an empty stack trace here, unlike Unity, which can pass one.
        /// </summary>
        internal static void Report(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum FullScreenMode { ExclusiveFullScreen, Windowed }

    public static class Screen
    {
        /// <summary>What the monitor offers, set by the host.</summary>
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static bool fullScreen = true;
        public static FullScreenMode fullScreenMode;
        public static int width { get; private set; }
        public static int height { get; private set; }

        /// <summary>
        /// Width, height and fullScreen change at once here, where Unity applies a resolution
        /// change at the end of the frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public class Display
    {
        public static Display main = new Display();
        public int renderingWidth { get; private set; }
        /// <summary>
        /// Only the width is kept; the height argument is ignored.
        /// </summary>
        public void SetRenderingResolution(int w, int h) { renderingWidth = w; }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>The texture last set, for the host to show.</summary>
        public static Texture2D current { get; private set; }
        /// <summary>
        /// The hotspot and cursor mode are ignored.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientLight, ambientSkyColor, ambientGroundColor, ambientEquatorColor;
        public static float ambientIntensity = 1f;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Host side: what the project's Resources folder holds under a path.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : Attribute { }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        /// <summary>Host side: the builder of the scene at a build index.</summary>
        public static void AddScene(int buildIndex, Action build) { builders[buildIndex] = build; }
        public static bool isLoading { get { return loading.Count > 0; } }

        /// <summary>
        /// The scene is replaced at once here, where Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            Engine.Build(builders[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            loading.Add(op);
            return op;
        }

        // The load reaches 0.9 over some frames, then the old scene goes and the new one is built.
        internal static void Progress()
        {
            foreach (AsyncOperation op in loading.ToList())
            {
                if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.3f); continue; }
                loading.Remove(op);
                LoadScene(op.sceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Reset() { builders.Clear(); loading.Clear(); }
    }
}
