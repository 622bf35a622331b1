/*
 * Stand-in for Unity's static services: Time, Input, Screen, PlayerPrefs (in memory), Application,
 * Debug, Cursor, Gizmos (draws nothing) and AudioListener. The host sets what the player and the
 * platform would (see Host.cs).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public enum KeyCode {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape, Return, Space, Delete, End, Home, PageUp, PageDown
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public enum CursorMode { Auto, ForceSoftware }

    public enum TextureFormat { RGB24, RGBA32 }

    public static class Time {
        static float scale = 1;

        /// <summary>
        /// The frame length times timeScale.
        /// </summary>
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float timeScale {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance(float frame) {
            deltaTime = frame * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded() {
            timeSinceLevelLoad = 0;
        }

        internal static void Reset() {
            scale = 1;
            deltaTime = 0;
            time = 0;
            timeSinceLevelLoad = 0;
        }
    }

    public static class Input {
        internal static bool button;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can read as held, from the one flag the host sets; Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) {
            return button == 0 && Input.button;
        }

        /// <summary>
        /// A key set by the host is down for one frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        internal static void EndFrame() {
            keysDown.Clear();
        }

        internal static void Reset() {
            button = false;
            keysDown.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen {
        /// <summary>
        /// These are fixed, writable fields set to 1280 by 720, while Unity reports the real screen
        /// size through read-only properties.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>
    /// The keys live in memory only, so nothing outlasts the process; Unity stores them on disk.
    /// </summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static IEnumerable<KeyValuePair<string, object>> All { get { return prefs; } }

        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) {
            object v;
            return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0) {
            object v;
            return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") {
            object v;
            return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application {
        /// <summary>
        /// This is always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Set by the host; a desktop player unless told otherwise.
        /// </summary>
        public static bool isEditor { get; set; }
        public static RuntimePlatform platform { get; set; }
        public static int loadedLevel { get; internal set; }
        public static string dataPath { get { return Path.Combine(Path.GetTempPath(), "game-data"); } }
        public static string persistentDataPath {
            get {
                string path = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void Reset() {
            isEditor = false;
            platform = RuntimePlatform.LinuxPlayer;
        }

        public static void LoadLevel(int index) {
            Host.RequestLoad(index);
        }

        public static void LoadLevel(string name) {
            int index = Host.SceneIndex(name);
            if (index < 0) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Host.RequestLoad(index);
        }

        public static void OpenURL(string url) {
            Host.Log("Open URL " + url);
        }

        /// <summary>
        /// This only logs and sets Host.Quitted, whereas a built Unity player closes.
        /// </summary>
        public static void Quit() {
            Host.Log("Quit");
            Host.Quitted = true;
        }

        /// <summary>
        /// This only logs the file name; Unity writes a screenshot file.
        /// </summary>
        public static void CaptureScreenshot(string filename) {
            Host.Log("Capture screenshot " + filename);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Host.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message) {
            Host.Log("Error: " + message);
        }

        public static void LogException(Exception e) {
            Host.Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Cursor {
        public static bool visible = true;

        /// <summary>
        /// The texture last set, for the host to read.
        /// </summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
            Cursor.texture = texture;
        }

        internal static void Reset() {
            visible = true;
            texture = null;
        }
    }

    public static class Gizmos {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class AudioListener {
        public static float volume = 1;
    }
}
