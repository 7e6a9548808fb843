// Stand-in for the Unity engine: input, screen, application, logging and PlayerPrefs. Input is set
// by the host; PlayerPrefs are kept in a text file so a profile survives a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool buttonHeld, buttonPressed;
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>No touch screen here: the pointer is the mouse.</summary>
        public static int touchCount { get { return 0; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 are always false here, unlike Unity, which
        /// reports them.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonPressed; }

        public static bool GetKeyDown(KeyCode key) { return keysPressed.Contains(key); }

        /// <summary>The host moves the pointer to pixel x, y.</summary>
        public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }

        /// <summary>The host presses (true) or releases button 0.</summary>
        public static void SetMouseButton(bool held)
        {
            if (held && !buttonHeld) buttonPressed = true;
            buttonHeld = held;
        }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        internal static void EndFrame()
        {
            buttonPressed = false;
            keysPressed.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            buttonHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever orientation is set, while Unity reports the current
        /// screen size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        /// <summary>
        /// Always true here, while Unity gives true only when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return true; } }

        /// <summary>No browser here: the URL is printed.</summary>
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        /// <summary>The file named by the PLAYERPREFS_FILE setting, else PlayerPrefs.txt here.</summary>
        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            loadedFrom = FilePath;
            values = new Dictionary<string, string>();
            if (!File.Exists(loadedFrom)) return;
            foreach (string line in File.ReadAllLines(loadedFrom))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
            }
        }

        /// <summary>
        /// Every change rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
            File.WriteAllLines(loadedFrom, lines);
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static string GetString(string key) { return Values.TryGetValue(key, out var v) ? v : ""; }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
        }

        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(loadedFrom);
        }
    }
}
