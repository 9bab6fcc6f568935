// Stand-in for Unity's engine: the screen, input, log, files, saved preferences, prefabs and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub; Unity reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        C = 99,
    }

    /// <summary>
    /// The host sets the pointer and keys; the ...Down calls are true only on the frame of the press.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;

        static bool held, pressed;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetMouseButton(bool down)
        {
            pressed |= down && !held;
            held = down;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame()
        {
            pressed = false;
            keys.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        static string path = Path.Combine(Path.GetTempPath(), "UnityPlayer");

        /// <summary>
        /// Settable in this stub, and reading it creates the folder; in Unity the property is
        /// read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(path).FullName;
            set => path = value;
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, so values last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Writes the whole file on every call in this stub, where Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        internal static void Unload() => loadedFrom = null;
    }

    /// <summary>
    /// Prefabs are JSON files in the Resources folder beside the program:
    /// { "ComponentType": { "field": value, ... } }.
    /// </summary>
    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            Host.hold++;
            try
            {
                var prefab = Host.Prefab(new GameObject(path));
                foreach (var component in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.Name)).First(t => t != null);
                    var c = prefab.AddComponent(type);
                    foreach (var field in component.Value.EnumerateObject())
                    {
                        var info = Host.Field(type, field.Name);
                        info.SetValue(c, field.Value.Deserialize(info.FieldType, options));
                    }
                }
                return prefab;
            }
            finally
            {
                Host.hold--;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int active;
        internal static int? pending;

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes; the host builds the new scene's objects.
        /// Called during a frame, the load happens at the frame's end.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // Outside a frame, this stub removes the old scene at once, where Unity always
            // finishes the load in a later frame.
            if (Host.inFrame)
            {
                pending = sceneBuildIndex;
                return;
            }
            foreach (var go in Host.objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
            {
                Object.Destroy(go);
            }
            active = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
