// Stand-in for Unity's runtime services (not Unity itself): Time, Input fed by the host, a fixed
// Screen, Debug output, PlayerPrefs kept in the file named by PLAYERPREFS_FILE, the scene's
// objects through Resources, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unity smooths this value over recent frames, but this stub returns the current frame's
        /// deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            unscaledTime += unscaledDeltaTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = deltaTime = unscaledDeltaTime = unscaledTime = 0f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Space = 32 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host queues touches and keys; each queued frame is seen for one frame.</summary>
    public static class Input
    {
        private static Queue<Touch[]> touchFrames = new Queue<Touch[]>();
        private static Queue<KeyCode> keyFrames = new Queue<KeyCode>();
        private static Touch[] touches = new Touch[0];
        private static KeyCode? keyDown;

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        /// <summary>A tap: one frame with the touch Began, then one with it Ended.</summary>
        public static void Tap(Vector2 position)
        {
            touchFrames.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Began } });
            touchFrames.Enqueue(new[] { new Touch { position = position, phase = TouchPhase.Ended } });
        }

        public static void PressKey(KeyCode key)
        {
            keyFrames.Enqueue(key);
        }

        internal static void Advance()
        {
            touches = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
            keyDown = keyFrames.Count > 0 ? keyFrames.Dequeue() : (KeyCode?)null;
        }

        internal static void Reset()
        {
            touchFrames.Clear();
            keyFrames.Clear();
            touches = new Touch[0];
            keyDown = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 here, while in Unity these values report the current
        /// window or display size in pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    /// <summary>Kept in the file named by the setting PLAYERPREFS_FILE, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(l => l.Length == 3))
            {
                values[line[0]] = line[1] == "int" ? (object)int.Parse(line[2]) : line[2];
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Resources
    {
        /// <summary>Every object of the scene, active or not, in hierarchy order.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only scene objects and their components are searched, while Unity also returns
            // loaded assets such as prefabs, materials and textures.
            return Engine.roots.ToArray().SelectMany(Engine.Descendants).SelectMany(g => new Object[] { g }.Concat(g.components)).OfType<T>().ToArray();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
