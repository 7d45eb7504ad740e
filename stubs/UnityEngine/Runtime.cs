// Stand-in for the Unity engine's runtime services: time, log, application, PlayerPrefs (in memory),
// Resources (files under Resources/ beside the program), scenes, input, coroutine yields, assets,
// and the device (SystemInfo and the Android activity, which records each call).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Engine services the host drives in process: host-set time, console logging that also raises
    /// logMessageReceived, prefs, Resources, input, scenes and recorded device calls.
    /// realtimeSinceStartup returns the game time, unlike Unity, where it counts real seconds
    /// regardless of time scale.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get { return time; } }
        internal static int frameCount { get; set; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(string msg, LogType type)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + msg);
            Application.RaiseLog(msg, string.Empty, type);
        }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }
        public static void LogError(object message) { Write(message?.ToString(), LogType.Error); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); }

        /// <summary>URLs opened so far (a stand-in has no browser).</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); }

        /// <summary>Destroys what is not DontDestroyOnLoad and has the host build the named scene
        /// (at the end of the current frame when called from inside one).</summary>
        public static void LoadLevel(string name) { Host.RequestScene(name); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values are lost when the process ends, unlike Unity, which keeps
        /// them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>Registered prefabs first; then a file of that path, any extension, under Resources/
        /// beside the program: text assets with their text, other assets as blank objects.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Host.prefabs.TryGetValue(path, out var prefab)) return prefab as T;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = File.Exists(full) ? full : Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
            if (file == null) return null;
            Object asset;
            // Object and TextAsset requests wrap any file as text, and other types come back as
            // blank objects, whereas Unity returns the file's real asset.
            if (typeof(T) == typeof(Object) || typeof(T) == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file));
            else if (typeof(T).IsAbstract) return null;
            else asset = (Object)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A web request; the stand-in has no network, so it is done at once with an error.</summary>
    public class WWW
    {
        public WWW(string url) { this.url = url; }
        public string url { get; private set; }
        public string error { get { return "No network in the engine stand-in"; } }
        public string text { get { return string.Empty; } }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Created on first read of main, so main is never null here, unlike Unity, which gives
        /// null when no camera is tagged MainCamera.
        /// </summary>
        static Camera mainCamera;
        /// <summary>The stand-in's screen: one camera, 1080 x 1920 pixels.</summary>
        public static Camera main { get { return mainCamera ? mainCamera : (mainCamera = new GameObject("Main Camera").AddComponent<Camera>()); } }
        public Rect pixelRect { get; set; } = new Rect(0, 0, 1080, 1920);
        /// <summary>
        /// No projection: the point is offset from the camera and centred on the pixel rect, with z
        /// kept, so (10,0,0) with the camera at the origin gives (550,960,0).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position + new Vector3(pixelRect.width / 2, pixelRect.height / 2, 0); }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        // A stand-in has no speaker: playing only sets the state.
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
    }

    /// <summary>The Android side: the activity records each call the game makes to it.</summary>
    public class AndroidJavaObject
    {
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
        public void Call(string methodName, params object[] args) { calls.Add(new KeyValuePair<string, object[]>(methodName, args)); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>The one running activity, shared by every lookup.</summary>
        public static readonly AndroidJavaObject currentActivity = new AndroidJavaObject();
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) { return fieldName == "currentActivity" ? (T)(object)currentActivity : default(T); }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name { get; internal set; }
        }

        public static class SceneManager
        {
            public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
        }
    }

    namespace SocialPlatforms { }
}
