// Stand-in for the game engine's services (UnityEngine): time, input, screen, application and levels,
// player preferences kept in a file, resources, the log, the camera, colliders, assets and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Escape, G, H }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), downThisFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return downThisFrame.Contains(key); }

        internal static void Set(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            if (!down) held.Remove(key);
        }

        internal static void NextFrame()
        {
            downThisFrame = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            held.Clear();
            pressed.Clear();
            downThisFrame.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The fullscreen argument is ignored here; Unity also switches the display mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; } = string.Empty;
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host, whereas Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>Raised when the app is told to quit.</summary>
        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "music-studio");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The scene is cleared and the level recorded at the end of the frame.
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }

        internal static void Loaded(object level)
        {
            loadedLevel = level is int index ? index : -1;
            loadedLevelName = level as string ?? string.Empty;
        }

        public static void Quit()
        {
            foreach (var component in Engine.Receivers("OnApplicationQuit")) Engine.Call(component, "OnApplicationQuit");
            quitting?.Invoke();
        }

        /// <summary>
        /// Only logs the address, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : string.Empty; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Every change is written to the file at once, whereas Unity keeps changes in memory until
        /// Save is called or the player quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class Resources
    {
        // The files under Resources/<path> beside the program, as textures named after them.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            // Each file becomes an empty Texture named after it, so asking for Sprite or any other
            // type a Texture is not yields nothing, unlike Unity, which loads the stored assets of
            // the type asked for.
            return Directory.GetFiles(folder).OrderBy(f => f).Select(f => new Texture { name = Path.GetFileNameWithoutExtension(f) }).OfType<T>().ToArray();
        }

        /// <summary>
        /// Only runs a garbage collection and returns nothing, where Unity unloads unused assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { GC.Collect(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Font : Object { }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { public Vector3 size; }
    public class SphereCollider : Collider { public float radius; }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        // An orthographic view: orthographicSize is half the height it shows, centred on the camera.
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float w = rect.width * Screen.width, h = rect.height * Screen.height, scale = h / (2 * orthographicSize);
            Vector3 centre = transform.position;
            return new Vector3(rect.x * Screen.width + w / 2 + (point.x - centre.x) * scale, rect.y * Screen.height + h / 2 + (point.y - centre.y) * scale, point.z - centre.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public readonly string menuName;
        public AddComponentMenu(string menuName) { this.menuName = menuName; }
    }
}
