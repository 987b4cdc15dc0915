// Stand-in for the game engine's services (UnityEngine): time, input, screen, application, saved prefs, JSON, resources, files and asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum TouchPhase
    {
        Began,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) can report a press here; Unity also reports the right and
            // middle buttons.
            return button == 0 && mouseDown;
        }
    }

    public static class Screen
    {
        /// <summary>Set by the host to the device's screen.</summary>
        public static int width { get; set; }
        public static int height { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            // Unity's SetResolution logs nothing and applies the fullscreen and refresh arguments;
            // this stub ignores both and only records and logs the size.
            Debug.Log("Resolution: " + width + "x" + height);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>
    /// The device and build settings are the host's to set.
    /// </summary>
    public static class Application
    {
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // Prints the address instead of opening it as Unity does.
            Console.WriteLine("[open] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Kept in a JSON file whose path the host gives; Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static JsonObject values = new JsonObject();

        public static void UseFile(string file)
        {
            path = file;
            values = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonNode value = values[key];
            return value != null && value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonNode value = values[key];
            return value != null && value.GetValueKind() == JsonValueKind.Number ? value.GetValue<int>() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            // Without UseFile nothing is written and the values live only in memory, whereas Unity
            // always persists them.
            if (path != null) File.WriteAllText(path, values.ToJsonString());
        }
    }

    /// <summary>
    /// Public and [SerializeField] fields only, never properties; nested [Serializable] objects and arrays.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Write(obj).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T));
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Fields marked [NonSerialized] are still taken here, unlike Unity's JsonUtility,
                // which skips them.
                if (field.IsPublic || field.IsDefined(typeof(SerializeField))) yield return field;
            }
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string);
        }

        private static JsonNode Write(object value)
        {
            if (value == null) return null;
            Type type = value.GetType();
            if (IsPlain(type)) return JsonSerializer.SerializeToNode(value, type);
            if (value is IList list)
            {
                JsonArray array = new JsonArray();
                foreach (object item in list) array.Add(Write(item));
                return array;
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo field in Fields(type)) obj[field.Name] = Write(field.GetValue(value));
            return obj;
        }

        private static object Read(JsonNode node, Type type)
        {
            if (node == null) return null;
            if (IsPlain(type)) return node.Deserialize(type);
            if (type.IsArray)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }
            object obj = Activator.CreateInstance(type, true);
            JsonObject values = node.AsObject();
            foreach (FieldInfo field in Fields(type))
            {
                if (values.ContainsKey(field.Name)) field.SetValue(obj, Read(values[field.Name], field.FieldType));
            }
            return obj;
        }
    }

    /// <summary>
    /// Finds &lt;dataPath&gt;/Resources/&lt;path&gt;.* : text from .json or .txt, a clip from a sound file.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            // Only text and audio assets are found; any other requested type gives null, unlike
            // Unity, which also loads textures, prefabs and other assets.
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                string extension = Path.GetExtension(file);
                if ((extension == ".json" || extension == ".txt") && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                if ((extension == ".wav" || extension == ".ogg" || extension == ".mp3") && systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
                {
                    return new AudioClip { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    /// <summary>
    /// Reads a plain path or a file:// address at once.
    /// </summary>
    public class WWW
    {
        private readonly byte[] bytes;
        private readonly string path;

        public WWW(string url)
        {
            // Unity's WWW downloads over the network in the background; this stub reads only local
            // files, is done at once, and gives an error for any web address.
            path = url != null && url.StartsWith("file://") ? url.Substring(7) : url;
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Cannot open " + url;
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>A texture sized from the PNG header and named after the file.</summary>
        public Texture2D texture
        {
            get
            {
                if (bytes == null || bytes.Length < 24) return null;
                int width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                int height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return new Texture2D(width, height) { name = Path.GetFileNameWithoutExtension(path) };
            }
        }

        /// <summary>Nothing native is held here.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A bundle is a folder; its sprites are the PNG files in it.
    /// </summary>
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private string folder;

        static AssetBundle()
        {
            // Unity keeps loaded bundles across scene changes until Unload; this stub forgets them
            // when a scene ends.
            EnginePlayer.SceneEnded += () => loaded.Clear();
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle { folder = path, name = Path.GetFileName(path) };
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return loaded.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Completes before returning, unlike Unity, which loads in the background.
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true };
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type != typeof(Sprite)) return null;
            Texture2D texture = new WWW(Path.Combine(folder, name + ".png")).texture;
            return texture == null ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
