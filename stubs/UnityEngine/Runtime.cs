// Stand-in for the Unity engine: time, log, application paths, scenes, resources, prefs, input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly System.Diagnostics.Stopwatch clock_ = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock_.Elapsed.TotalSeconds; } }
        internal static void advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; Input.reset(); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, whereas Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { write(LogType.Log, message); }
        public static void LogWarning(object message) { write(LogType.Warning, message); }
        public static void LogError(object message) { write(LogType.Error, message); }
        public static void LogException(Exception e) { write(LogType.Exception, e); }

        private static readonly object lock_ = new object();
        private static void write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            lock (lock_)
            {
                var prefix = type == LogType.Log ? "" : type + ": ";
                if (Application.logToConsole) Console.WriteLine(prefix + text);
            }
            Application.raiseLog(text, type);
        }
    }


    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>Stand-in switch: whether Debug lines go to standard output.</summary>
        public static bool logToConsole = true;
        /// <summary>
        /// Handlers get an empty stack trace here, whereas Unity passes the trace of the logged
        /// message.
        /// </summary>
        internal static void raiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        private static string dataPath_;
        /// <summary>The game's data folder, Game/Data of the checkout (or GAME_DATA_PATH).</summary>
        public static string dataPath
        {
            get
            {
                if (dataPath_ != null) return dataPath_;
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return dataPath_ = env;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    var p = Path.Combine(dir.FullName, "Game", "Data");
                    if (Directory.Exists(p)) return dataPath_ = p;
                }
                return dataPath_ = Path.Combine(AppContext.BaseDirectory, "Data");
            }
            set { dataPath_ = value; }
        }
        private static string persistent_;
        public static string persistentDataPath
        {
            get
            {
                if (persistent_ != null) return persistent_;
                var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var p = Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".game-player");
                Directory.CreateDirectory(p);
                return persistent_ = p;
            }
            set { persistent_ = value; Directory.CreateDirectory(value); }
        }
        public static string version { get; set; } = "1.0.0";
        public static string bundleIdentifier { get; set; } = "game.client";
        public static string identifier { get { return bundleIdentifier; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        /// <summary>The stand-in has no browser: it logs the address.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Unity closes the player on Quit, but this stub only sets quitRequested and logs the
        /// call.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data) { bytes = data; text = System.Text.Encoding.UTF8.GetString(data); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Images are blank placeholders of the asked size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot argument is ignored here, whereas Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" }; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>What a prefab placeholder file holds: game object names and the components the code looks up.</summary>
    internal sealed class PrefabSpec
    {
        public string name;
        public bool active = true;
        public List<string> components = new List<string>();
        public List<PrefabSpec> children = new List<PrefabSpec>();
        /// <summary>Fields of this object's components that the editor would point at a component of the prefab (found by the field's type).</summary>
        public List<string> links = new List<string>();

        /// <summary>Builds the placeholder in the file as an asset; one without a name takes the given name.</summary>
        internal static GameObject load(string file, string name)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var spec = parse(doc.RootElement);
                spec.name = spec.name ?? name;
                return spec.build(null);
            }
        }

        internal static PrefabSpec parse(JsonElement e)
        {
            var s = new PrefabSpec();
            if (e.TryGetProperty("name", out var n)) s.name = n.GetString();
            if (e.TryGetProperty("active", out var a)) s.active = a.GetBoolean();
            if (e.TryGetProperty("components", out var cs)) foreach (var c in cs.EnumerateArray()) s.components.Add(c.GetString());
            if (e.TryGetProperty("children", out var ch)) foreach (var c in ch.EnumerateArray()) s.children.Add(parse(c));
            if (e.TryGetProperty("links", out var ls)) foreach (var l in ls.EnumerateArray()) s.links.Add(l.GetString());
            return s;
        }

        private GameObject build(Transform parent)
        {
            var go = new GameObject(name, true);
            go.activeSelf_ = active;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components)
            {
                var t = Resources.findType(c);
                if (t == null) { Debug.LogWarning("prefab " + name + ": no type " + c); continue; }
                if (t != typeof(RectTransform)) go.attach(t);
            }
            foreach (var c in children) c.build(go.transform);
            if (parent == null) link(go, go);
            return go;
        }

        private void link(GameObject root, GameObject go)
        {
            foreach (var comp in go.components_)
                foreach (var f in FrameRunner.fieldsOf(comp.GetType()).Where(f => links.Contains(f.Name)))
                    f.SetValue(comp, root.GetComponentsInChildren<Component>(true).FirstOrDefault(f.FieldType.IsInstanceOfType));
            for (int i = 0; i < children.Count; i++) children[i].link(root, go.transform.children_[i].gameObject);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Type> types_ = new Dictionary<string, Type>();
        internal static Type findType(string name)
        {
            if (types_.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name, false);
                if (t != null) break;
            }
            return types_[name] = t;
        }

        private static readonly string[] imageExt_ = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

        /// <summary>Loads from Game/Data/Resources: text and bytes as TextAsset, images as blank textures, prefab placeholders as game objects.</summary>
        public static Object Load(string path)
        {
            var root = Path.Combine(Application.dataPath, "Resources");
            var baseName = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(baseName);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) || Path.GetFileName(f) == Path.GetFileName(path)).OrderBy(f => f.Length).FirstOrDefault();
            if (file == null) return null;
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var objName = Path.GetFileName(path);
            if (ext == ".prefab") return PrefabSpec.load(file, objName);
            if (imageExt_.Contains(ext)) return new Texture2D(4, 4) { name = objName };
            // Clips get a fixed length of one second whatever the file holds, whereas Unity reads
            // the real length.
            if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") return new AudioClip { name = objName, length = 1f };
            return new TextAsset(File.ReadAllBytes(file)) { name = objName };
        }
        public static T Load<T>(string path) where T : Object
        {
            var o = Load(path);
            if (typeof(T) == typeof(Sprite) && o is Texture2D tex) return (T)(Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            return o as T;
        }
        public static ResourceRequest LoadAsync(string path)
        {
            // The request is already complete when it is returned, whereas Unity loads the asset
            // over later frames.
            var r = new ResourceRequest { asset = Load(path) };
            r.finish();
            return r;
        }
        /// <summary>
        /// Empty body here, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.finish();
            return op;
        }
    }
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Preferences kept in a JSON file under the persistent data path.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values_;
        private static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }
        private static Dictionary<string, JsonElement> values
        {
            get
            {
                if (values_ != null) return values_;
                values_ = new Dictionary<string, JsonElement>();
                if (File.Exists(file))
                {
                    try { values_ = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)); }
                    catch (JsonException) { }
                }
                return values_;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        private static void set(string key, object v) { values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) { set(key, value); }
        public static void SetFloat(string key, float value) { set(key, value); }
        public static void SetString(string key, string value) { set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        /// <summary>
        /// Fixed values: nothing is cleared.
        /// </summary>
        public static bool ClearCache() { return true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with a default of 960 by 540, whereas Unity's Screen.width and height are
        /// read-only and follow the window.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 540;
    }

    public enum KeyCode { None, Escape = 27, Space = 32, Return = 13, Mouse0 = 323, Mouse1 = 324 }

    /// <summary>No device: nothing is pressed unless a test sets it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        private static readonly Dictionary<KeyCode, int> down_ = new Dictionary<KeyCode, int>(), up_ = new Dictionary<KeyCode, int>();
        /// <summary>Stand-in: the key goes down (or up) in the next frame.</summary>
        public static void Press(KeyCode key) { down_[key] = Time.frameCount + 1; }
        public static void Release(KeyCode key) { up_[key] = Time.frameCount + 1; }
        internal static void reset() { down_.Clear(); up_.Clear(); mousePosition = Vector3.zero; }
        public static bool GetKeyDown(KeyCode key) { return down_.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return up_.TryGetValue(key, out var f) && f == Time.frameCount; }
    }

    public static class Random
    {
        private static System.Random rng_ = new System.Random();
        /// <summary>
        /// Seeds System.Random, so a given seed yields other numbers than Unity's generator would.
        /// </summary>
        public static void InitState(int seed) { rng_ = new System.Random(seed); }
        public static int seed { set { InitState(value); } }
        public static int Range(int min, int max) { return max <= min ? min : rng_.Next(min, max); }
        /// <summary>
        /// The result here is always below max, whereas Unity's float Range and value can also
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng_.NextDouble() * (max - min); }
        public static float value { get { return (float)rng_.NextDouble(); } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Fixed values here, whereas Unity reports the real device.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    /// <summary>
    /// The type is dropped, so adding a component never adds the required one as Unity would.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Scenes are built from a table that the start fills: scene name -> root game objects, each
    /// with the component types it holds.
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, (string name, Type[] components)[]> Table = new Dictionary<string, (string, Type[])[]>();
        private static Scene active_ = new Scene { name = "" };
        public static Scene GetActiveScene() { return active_; }
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string name) { LoadSceneAsync(name); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            FrameRunner.endOfFrame_ += () => { Load(name); op.finish(); };
            return op;
        }

        /// <summary>Loads a scene at once: destroys what is not kept and builds the scene's roots.</summary>
        public static void Load(string name)
        {
            if (!Table.TryGetValue(name, out var roots))
            {
                Debug.LogWarning("Scene '" + name + "' is not in this build");
                return;
            }
            foreach (var go in GameObject.all_.ToList())
            {
                if (go.transform.parent == null && !go.keepOnLoad_) Object.Destroy(go);
            }
            active_ = new Scene { name = name };
            Debug.Log("Scene loaded: " + name);
            var made = new List<GameObject>();
            foreach (var (rootName, comps) in roots)
            {
                var go = new GameObject(rootName);
                foreach (var t in comps) go.attach(t);
                made.Add(go);
            }
            foreach (var go in made) FrameRunner.awakeTree(go);
            sceneLoaded?.Invoke(active_, LoadSceneMode.Single);
        }
    }
}
