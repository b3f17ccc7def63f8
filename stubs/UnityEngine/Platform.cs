// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Simulated time: the host's frames, never the wall clock.</summary>
    public static class Time
    {
        // The clocks are kept in double, as Unity's are, so long runs do not drift from the frames.
        static double clock, unscaledClock;
        public static float timeScale = 1f;
        public static float time { get { return (float)clock; } }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Host.FrameTime;
            unscaledClock += unscaledDeltaTime;
            deltaTime = Host.FrameTime * timeScale;
            clock += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            clock = unscaledClock = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Input as the host sets it: keys pressed this frame, the mouse and its buttons.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>(), nextDown = new HashSet<int>(), nextUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        /// <summary>Host: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        /// <summary>Host: the mouse button goes down (or up) in the next frame.</summary>
        public static void PressMouse(int button, bool down) { (down ? nextDown : nextUp).Add(button); }

        internal static void BeginFrame()
        {
            Move(nextKeys, keysDown);
            Move(nextDown, buttonsDown);
            Move(nextUp, buttonsUp);
        }

        static void Move<T>(HashSet<T> from, HashSet<T> to) { to.Clear(); to.UnionWith(from); from.Clear(); }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }

        internal static void Reset() { EndFrame(); nextKeys.Clear(); nextDown.Clear(); nextUp.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>The screen as the host sets it; a phone held sideways by default.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320f;

        internal static void Reset() { width = 1280; height = 720; dpi = 320f; }
    }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    /// <summary>A desktop player, never Android. Quit ends the host's run.</summary>
    public static class Application
    {
        static readonly string root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA")
            ?? Path.Combine(Path.GetTempPath(), "unity-standin");

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        /// <summary>Host: true once the game asked to quit.</summary>
        public static bool quitRequested { get; private set; }

        static string Dir(string name)
        {
            var path = Path.Combine(root, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Quit() { quitRequested = true; PlayerPrefs.Save(); Debug.Log("Application.Quit"); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        internal static void Reset() { quitRequested = false; targetFrameRate = -1; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Handheld
    {
        /// <summary>Host: how often the game asked the phone to vibrate.</summary>
        public static int vibrations { get; internal set; }
        public static void Vibrate() { vibrations++; }
    }

    /// <summary>Saved values, written as JSON to a file under persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        /// <summary>A null default comes back as "", as Unity hands strings back.</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue ?? "";
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        internal static void Restart(bool keepSaved)
        {
            values = null;
            if (!keepSaved && File.Exists(FilePath)) File.Delete(FilePath);
        }
    }
}
