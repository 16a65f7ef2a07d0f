// Stand-in for the Unity engine's device side (not the engine itself): input set by the host,
// platform, screen, resources, stored preferences and the log. Nothing is read from a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>
    /// Input as the host sets it before each step. A mouse press or release is seen for one step.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool buttonDown;
        public static bool buttonUp;

        public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void Clear()
        {
            heldKeys.Clear();
            touches.Clear();
            buttonDown = false;
            buttonUp = false;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// One callback is held; null clears it.
        /// </summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            Debug.callback = handler;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    /// <summary>
    /// Prefabs are registered by the host under a name. The game's art is not here, so a sprite
    /// path gives a blank one-unit placeholder named after the path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static void Register(string path, GameObject prefab)
        {
            markAsset(prefab.transform);
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            prefabs.TryGetValue(path, out GameObject prefab);
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite)) return Load(path) as T;
            if (!sprites.TryGetValue(path, out Sprite sprite))
            {
                sprite = new Sprite { name = path };
                sprites[path] = sprite;
            }
            return sprite as T;
        }

        internal static void Clear()
        {
            prefabs.Clear();
        }

        private static void markAsset(Transform t)
        {
            t.gameObject.isAsset = true;
            for (int i = 0; i < t.childCount; i++) markAsset(t.GetChild(i));
        }
    }

    /// <summary>
    /// Kept in a plain file, one "key TAB value" a line, so values survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string m_path = "playerprefs.txt";
        private static Dictionary<string, string> values;

        public static string path
        {
            get { return m_path; }
            set { m_path = value; values = null; }
        }

        public static void SetInt(string key, int value) { set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return all().TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return all().TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return all().TryGetValue(key, out string s) ? s : defaultValue;
        }

        public static bool HasKey(string key) { return all().ContainsKey(key); }

        private static Dictionary<string, string> all()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(m_path))
                foreach (string line in File.ReadAllLines(m_path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return values;
        }

        private static void set(string key, string value)
        {
            all()[key] = value.Replace('\n', ' ');
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(m_path, lines);
        }
    }

    /// <summary>
    /// Log lines go to standard output and to the callback set with RegisterLogCallback.
    /// </summary>
    public static class Debug
    {
        internal static Application.LogCallback callback;

        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Console.WriteLine(line);
            if (callback != null) callback(line, string.Empty, LogType.Log);
        }
    }
}
