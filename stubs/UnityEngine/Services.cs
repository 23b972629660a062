// Stand-in for the Unity engine's static services: Time, Input, Application, Debug, Screen,
// PlayerPrefs (kept in a file), Resources (from the asset file) and the device calls the game makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            time = deltaTime = 0f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = World.FrameSeconds * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttons = new HashSet<string>();

        /// <summary>Presses a key for the next frame (down, held and up within it), as the host's `key` command does.</summary>
        public static void Press(KeyCode key) { keys.Add(key); }

        /// <summary>Presses the on-screen GUI button with this text for the next frame (the host's `gui` command).</summary>
        public static void PressButton(string text) { buttons.Add(text); }

        internal static bool ButtonPressed(string text) { return buttons.Contains(text); }

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
    }

    public enum KeyCode { Escape, Space, RightArrow, LeftArrow }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, Android }

    public static class Application
    {
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        /// <summary>The scene names by index; the asset file sets them.</summary>
        public static readonly List<string> SceneNames = new List<string>();

        /// <summary>True once the game has called Quit.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>The folder where screenshots and other files of the device are written.</summary>
        public static string DataFolder = ".";

        internal static void Reset()
        {
            HasQuit = false;
            loadedLevel = -1;
            loadedLevelName = null;
        }

        internal static void SetLevel(int index)
        {
            loadedLevel = index;
            loadedLevelName = index < SceneNames.Count ? SceneNames[index] : index.ToString(CultureInfo.InvariantCulture);
        }

        public static AsyncOperation LoadLevelAsync(int index) { return World.RequestLevel(index); }

        public static void Quit()
        {
            HasQuit = true;
            Debug.Log("Application.Quit");
        }

        public static void CaptureScreenshot(string filename)
        {
            // Nothing is drawn, so the picture is one blank pixel, written as a PNG file.
            File.WriteAllBytes(Path.Combine(DataFolder, filename), Texture2D.BlankPng);
            Debug.Log("Screenshot written: " + filename);
        }
    }

    public static class Debug
    {
        /// <summary>Receives every line the game logs; standard output by default.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogError(object message) { Sink("Error: " + message); }
        public static void LogException(Exception e) { Sink("Exception: " + e); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 800;
        public static bool fullScreen;
        public static int sleepTimeout;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>The folder of the prefs file; tests set their own. SI_PREFS_DIR sets it for the host.</summary>
        public static string Folder = Environment.GetEnvironmentVariable("SI_PREFS_DIR") ?? ".";

        private static Dictionary<string, string> values = new Dictionary<string, string>();
        private static string File_ { get { return Path.Combine(Folder, "PlayerPrefs.txt"); } }

        /// <summary>Reads the prefs file again, as a new start of the device does.</summary>
        public static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(File_)) return;
            foreach (string line in File.ReadAllLines(File_))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(File_, values.Select(p => p.Key + "\t" + p.Value));
        }

        private static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return AssetFile.LoadResource(path, null); }
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
    }

    public static class LayerMask
    {
        /// <summary>The layers the project's settings name; a name asked for the first time gets the next layer.</summary>
        public static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string name)
        {
            int i = Names.IndexOf(name);
            if (i < 0)
            {
                Names.Add(name);
                i = Names.Count - 1;
            }
            return i;
        }

    }

    public static class GUILayout
    {
        /// <summary>A button is clicked in the frame the host presses it by its text.</summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return Input.ButtonPressed(text); }
    }

    public sealed class GUILayoutOption { }
}
