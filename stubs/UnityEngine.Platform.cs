// Stands in for the Unity engine's platform side (UnityEngine: Time, Input, Application, Screen, SystemInfo, Network,
// PlayerPrefs, Resources, TextAsset, JsonUtility, Debug; UnityEngine.SceneManagement). Input comes from the host,
// prefs and saves go under GAME_DATA_DIR, assets are read from Resources/ beside the build (prefabs as layout files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These are set only from inside this assembly and read 0 until then, where Unity advances
        /// them itself each frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began = 0, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>One finger at the screen centre, pressed and lifted by the host; there is no keyboard.</summary>
    public static class Input
    {
        static bool held, down, up;
        static bool? next;

        /// <summary>Host: presses (true) or lifts (false) the finger; the next frame reports the edge.</summary>
        public static void HostPress(bool down) => next = down;

        internal static void NextFrame()
        {
            down = next == true && !held;
            up = next == false && held;
            if (next.HasValue) held = next.Value;
            next = null;
        }

        /// <summary>
        /// Fixed at the screen centre, (360, 640) with the fixed screen size below, where Unity
        /// reports where the pointer really is.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => held || up ? 1 : 0;
        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { new Touch {
            position = mousePosition, phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : TouchPhase.Stationary } };
        /// <summary>
        /// Always false here, where Unity reads the keyboard.
        /// </summary>
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>GAME_DATA_DIR if set, else the user's local data folder; created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity builds its own path from the company and product names. This one comes
                // from GAME_DATA_DIR or a fixed folder name.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The environment's language (LANG / the user's UI culture).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                    return Regex.IsMatch(c.Name, "Hant|TW|HK|MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                // Only languages present in this enum parse. German and the others it lacks come
                // out Unknown, where Unity would name them.
                return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        public static NetworkReachability internetReachability => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>Quits at the end of the frame, after OnApplicationQuit.</summary>
        public static void Quit() => EngineLoop.quit = true;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, not the display's size as Unity reports it.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel => File.Exists("/sys/class/dmi/id/product_name")
            ? File.ReadAllText("/sys/class/dmi/id/product_name").Trim() : Environment.MachineName;
    }

    public struct NetworkPlayer
    {
        public string ipAddress, guid;
    }

    public static class Network
    {
        static readonly string guid = Guid.NewGuid().ToString("N");
        /// <summary>This machine: its first IPv4 address and an id for this run.</summary>
        public static NetworkPlayer player => new NetworkPlayer
        {
            ipAddress = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1",
            guid = guid
        };
    }

    /// <summary>Kept in playerprefs.txt under persistentDataPath ("key value" a line), written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string file;

        static Dictionary<string, int> Prefs
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (path != file)
                {
                    file = path;
                    prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t'))
                        .ToDictionary(p => Regex.Unescape(p[0]), p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        /// <summary>
        /// Unity holds changes until PlayerPrefs.Save or quit. This rewrites the whole file on
        /// every SetInt and DeleteAll.
        /// </summary>
        static void Save() => File.WriteAllLines(file, Prefs.Select(p => Regex.Escape(p.Key) + "\t" + p.Value));
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] data) { text = System.Text.Encoding.UTF8.GetString(data); }
        public string text { get; }
    }

    /// <summary>Assets from Resources/ beside the build: text files, prefabs from layout files, and blank
    /// placeholders (named by their path) for art and sound.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string file = Path.Combine(Root, path + ".txt");
            if (type == typeof(TextAsset))
                return File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } : null;
            if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            if (type == typeof(Object)) type = typeof(GameObject);
            if (cache.TryGetValue((path, type), out Object o)) return o;
            if (type == typeof(GameObject))
                o = File.Exists(file) ? Layout.Load(file, Path.GetFileName(path)) : new GameObject(Path.GetFileName(path), true);
            else
                (o = (Object)Activator.CreateInstance(type)).name = path;
            return cache[(path, type)] = o;
        }
    }

    /// <summary>A prefab's stand-in: one line per object, "path/below/root Type Type ... [inactive]", "." the root.
    /// A name may hold spaces: the path ends at the first word that names a component type or is "inactive".</summary>
    static class Layout
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string name)
        {
            var root = new GameObject(name, true);
            root.AddComponent<RectTransform>();
            foreach (string[] words in File.ReadAllLines(file).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
            {
                GameObject g = root;
                int k = 1;
                while (k < words.Length && words[k] != "inactive" && Find(words[k]) == null) k++;
                string path = string.Join(" ", words.Take(k));
                if (path != ".")
                    foreach (string part in path.Split('/'))
                    {
                        Transform child = g.transform.Find(part);
                        if (child is null)
                        {
                            child = new GameObject(part, true).AddComponent<RectTransform>();
                            child.SetParent(g.transform, false);
                        }
                        g = child.go;
                    }
                bool inactive = words[^1] == "inactive";
                foreach (string t in words.Skip(k).Take(words.Length - k - (inactive ? 1 : 0)))
                    g.AddComponent(Find(t) ?? throw new InvalidOperationException("layout: no component type " + t));
                if (inactive) g.SetActive(false);
            }
            return root;
        }

        static Type Find(string name)
        {
            if (!types.TryGetValue(name, out Type t))
                types[name] = t = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Stubs")).SelectMany(a => a.GetTypes())
                    .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return t;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unlike Unity's JsonUtility, System.Text.Json also fills public properties and skips
        /// private [SerializeField] fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Writes to standard error, so standard output stays the host's screen.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Log("[error] " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => LogError(exception);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>At the end of the frame: destroys the objects not kept by DontDestroyOnLoad, then raises sceneLoaded.</summary>
        public static void LoadScene(string sceneName) => EngineLoop.sceneToLoad = sceneName;

        internal static void Loaded(string name)
        {
            sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
