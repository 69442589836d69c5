// Stand-in for the Unity engine's platform services: Time, Application, Screen, SystemInfo, Input,
// PlayerPrefs (kept in a file under persistentDataPath), Resources (read from the Resources folder beside
// the program, blank placeholders for what is not shipped) and Debug (the log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount { get; private set; }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // There is no maximumDeltaTime cap here, so a long step passes into deltaTime whole,
            // while Unity limits it.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every line that the game logs; the tests and the host listen here.</summary>
        public static event LogCallback logMessageReceived;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>From a setting: UNITY_OFFLINE=1 at Reset, or Engine.SetInternetReachability.</summary>
        public static NetworkReachability internetReachability { get; internal set; }

        /// <summary>Where saves go: UNITY_PERSISTENT_DATA_PATH, else the folder "saves" under the working folder.</summary>
        internal static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "saves");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // This stub only records the URL in Engine.OpenedUrls and opens nothing, unlike Unity,
            // which hands the URL to the operating system to open.
            Engine.OpenedUrls.Add(url);
        }

        internal static void Reset()
        {
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
            targetFrameRate = -1;
            internetReachability = Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1"
                ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
            {
                Console.Error.WriteLine(message);
            }
        }
    }

    public sealed class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static float dpi { get; private set; }
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// This stub ignores the fullscreen argument, while Unity applies it along with the size.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// These are fixed values here, where Unity reports the real display.
        /// </summary>
        internal static void Reset()
        {
            width = 1280;
            height = 720;
            dpi = 320f;
            sleepTimeout = -2;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// These are fixed answers whatever the machine, while Unity reports the device's hardware.
        /// </summary>
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsShadows { get { return true; } }
    }

    public enum KeyCode
    {
        Escape = 27,
        B = 98,
        N = 110,
        V = 118
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host or a test sets it through Engine's Set* calls; edges are per frame.</summary>
    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseHeldLastFrame, mouseDown, mouseUp;
        static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
        static readonly Dictionary<int, Vector2> fingersLastFrame = new Dictionary<int, Vector2>();
        static readonly List<Touch> frameTouches = new List<Touch>();

        static string typed = "";

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The characters typed this frame; a backspace is '\b' and a return '\n'.</summary>
        public static string inputString { get; private set; } = "";

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked here, while Unity also reports the right and middle buttons.
        /// </summary>
        internal static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        internal static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        internal static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static int touchCount { get { return frameTouches.Count; } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) held.Add(key); else held.Remove(key);
        }

        internal static void Type(string characters)
        {
            typed += characters;
        }

        internal static void SetMouse(Vector2 position, bool pressed)
        {
            mousePosition = position;
            mouseHeld = pressed;
        }

        internal static void SetFinger(int fingerId, Vector2 position, bool touching)
        {
            if (touching) fingers[fingerId] = position; else fingers.Remove(fingerId);
        }

        internal static void BeginFrame()
        {
            inputString = typed;
            typed = "";
            down.Clear();
            down.UnionWith(held.Except(heldLastFrame));
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            mouseDown = mouseHeld && !mouseHeldLastFrame;
            mouseUp = !mouseHeld && mouseHeldLastFrame;
            mouseHeldLastFrame = mouseHeld;
            frameTouches.Clear();
            foreach (var f in fingers)
            {
                TouchPhase phase = !fingersLastFrame.TryGetValue(f.Key, out Vector2 last) ? TouchPhase.Began
                    : last == f.Value ? TouchPhase.Stationary : TouchPhase.Moved;
                frameTouches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = phase });
            }
            foreach (var f in fingersLastFrame.Where(f => !fingers.ContainsKey(f.Key)))
            {
                frameTouches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended });
            }
            fingersLastFrame.Clear();
            foreach (var f in fingers)
            {
                fingersLastFrame[f.Key] = f.Value;
            }
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            down.Clear();
            mouseHeld = mouseHeldLastFrame = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            inputString = typed = "";
            fingers.Clear();
            fingersLastFrame.Clear();
            frameTouches.Clear();
        }
    }

    /// <summary>The engine's key-value store, written to PlayerPrefs.json under persistentDataPath on Save.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>
        {
            { ".txt", typeof(TextAsset) }, { ".xml", typeof(TextAsset) }, { ".json", typeof(TextAsset) },
            { ".png", typeof(Texture2D) }
        };

        static string Shipped(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => extensions.ContainsKey(Path.GetExtension(f)))
                : null;
        }

        // The component that the game's prefab at a path holds where it is a subclass of the type asked for.
        static readonly Dictionary<string, string> prefabComponents = new Dictionary<string, string>
        {
            { "Prefabs/RaceLoaders/RaceLoader", "NormalRaceLoader" }
        };

        // As the engine, one asset per path: a prefab, or an art object of each type asked for.
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        static Object Cached(string path, Type type, Func<Object> load)
        {
            if (!loaded.TryGetValue((path, type), out Object asset) || asset == null)
            {
                loaded[(path, type)] = asset = load();
            }
            return asset;
        }

        static GameObject Prefab(string path, Type componentType)
        {
            if (componentType != null && prefabComponents.TryGetValue(path, out string held))
            {
                componentType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(held)).FirstOrDefault(t => t != null && componentType.IsAssignableFrom(t)) ?? componentType;
            }
            return (GameObject)Cached(path, typeof(GameObject), () => Engine.PlaceholderPrefab(path, componentType));
        }

        public static Object Load(string path)
        {
            string file = Shipped(path);
            // A path with no shipped file still goes through Prefab, which asks
            // Engine.PlaceholderPrefab for the object, while Unity's Resources.Load returns null
            // for a path with no asset.
            return file != null ? Cached(path, typeof(Object), () => FromFile(file, extensions[Path.GetExtension(file)])) : Prefab(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Shipped(path);
            if (file != null && typeof(T).IsAssignableFrom(extensions[Path.GetExtension(file)]))
            {
                return (T)Cached(path, typeof(T), () => FromFile(file, typeof(T)));
            }
            if (typeof(T) == typeof(TextAsset))
            {
                return null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                return (T)(Object)Prefab(path, null);
            }
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return Prefab(path, typeof(T)).GetComponent<T>();
            }
            // Any other type with no shipped file gets a blank object of that type, cached per
            // path, where Unity would return null; abstract types and Object itself still give
            // null through Blank.
            return (T)Cached(path, typeof(T), () => Blank(typeof(T), Path.GetFileName(path)));
        }

        static Object FromFile(string file, Type type)
        {
            if (type == typeof(TextAsset))
            {
                return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
            }
            // A .png yields a blank Texture2D named after the file, without its pixels, while
            // Unity loads the image.
            return Blank(type, Path.GetFileNameWithoutExtension(file));
        }

        /// <summary>A blank object of an art type (sprite, texture, material, clip), named as asked.</summary>
        internal static Object Blank(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object))
            {
                return null;
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// This stub unloads nothing and the loaded cache keeps its entries; it only hands an
        /// operation to Engine, while Unity frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Engine.AddOperation(op);
            return op;
        }
    }

    public sealed class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message?.ToString(), Environment.StackTrace, LogType.Log);
        }

        internal static void LogWarning(object message)
        {
            Application.Log(message?.ToString(), Environment.StackTrace, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString(), Environment.StackTrace, LogType.Error);
        }

        internal static void LogException(Exception exception)
        {
            Application.Log(exception.Message, exception.StackTrace, LogType.Exception);
        }
    }
}
