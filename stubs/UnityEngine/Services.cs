// Stand-in for the Unity engine (not Unity's code): saved data, input, screen, GUI, resources,
// application and logging. The setters marked "host" are how the player host plays the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Saved data, kept in the file the host names (one "type key value" line each).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>Host: reads the saved data from the file (if it exists) and saves there from now on.</summary>
        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                if (p[0] == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "float") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else values[key] = v;
            }
        }

        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
                (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>Host: every key with its value, for printing.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(kv => kv.Key, StringComparer.Ordinal).ToList(); } }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public enum KeyCode { Space = 32, B = 98, Escape = 27, RightArrow = 275, LeftArrow = 276 }

    /// <summary>Only declared by the menu script; touches reach the game through the Animation2D observers.</summary>
    public struct Touch { }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouse, mouseBefore;

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        /// <summary>Host: the state of the left mouse button for this frame.</summary>
        public static void SetMouseButton(bool down) { mouse = down; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && mouseBefore; }

        internal static void EndFrame() { mouseBefore = mouse; }
        internal static void Reset() { keys.Clear(); mouse = mouseBefore = false; acceleration = Vector3.zero; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>Host: the screen size in pixels.</summary>
        public static int width = 1280;
        public static int height = 720;
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static int sleepTimeout = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class GUIStyle
    {
        public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; a button answers the host's click inside its rectangle.</summary>
    public static class GUI
    {
        /// <summary>Host: a click in GUI coordinates (pixels from the top left), used by the next OnGUI.</summary>
        public static Vector2? pendingClick;

        public static bool Button(Rect position, string text) { return Button(position, text, (GUIStyle)null); }
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (pendingClick == null || !position.Contains(pendingClick.Value)) return false;
            pendingClick = null;
            return true;
        }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Host: makes a template object loadable by path; it leaves the scene.</summary>
        public static void Register(string path, GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Tree()) t.gameObject.isPrefab = true;
            prefabs[path] = prefab;
        }

        /// <summary>The prefab registered for the path, else a blank placeholder named after its last part.</summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            var blank = new GameObject(path.Split('/').Last());
            Register(path, blank);
            return blank;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float haloStrength = 0.5f;
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>This machine has no network for the game, so the default is NotReachable.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

        public static void Quit() { Engine.Log("Application.Quit"); Engine.quitRequested = true; }
        public static void LoadLevel(string name) { Engine.LoadScene(name); }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Engine.Log("Handheld.PlayFullScreenMovie " + path + " (" + controlMode + ")");
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { Engine.Log("ScreenCapture.CaptureScreenshot " + filename); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
