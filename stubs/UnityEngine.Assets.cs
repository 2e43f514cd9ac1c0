// Stands in for the engine's renderers and assets (UnityEngine: Renderer, SpriteRenderer, MeshRenderer, Material,
// Sprite, TextAsset, Resources, PlayerPrefs). A plain stand-in: renderers only hold state, Resources reads files from
// the Resources folder beside the program, PlayerPrefs keeps an XML file in a chosen folder. Not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material() { name = "Default-Material"; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            // A renderer with no material set gets a new default one here; the engine's
            // sharedMaterial is null in that case.
            get => shared ??= new Material();
            set { shared = value; instanced = false; }
        }

        // A per-object copy, made on first use like the engine does.
        public Material material
        {
            get
            {
                // The copy keeps the shared material's name, whereas the engine adds " (Instance)"
                // to the name of the per-object copy.
                if (!instanced) { shared = new Material(sharedMaterial); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        // Stand-in helper for placeholder art: width and height in world units.
        public static Sprite Create(string name, float width, float height) =>
            new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0.2f)) };
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string b = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
            // Only .xml, .txt and .json files give a TextAsset here; the engine also loads text
            // assets from other extensions such as .bytes, .csv and .html.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".xml", ".txt", ".json" })
                    if (File.Exists(b + ext))
                        return Cached(b + ext, () => new TextAsset(File.ReadAllText(b + ext)) { name = Path.GetFileName(path) });
            if (systemTypeInstance.IsAssignableFrom(typeof(Sprite)) && File.Exists(b + ".png"))
                return Cached(b + ".png", () =>
                {
                    var head = new byte[24];
                    using (var f = File.OpenRead(b + ".png")) f.ReadExactly(head, 0, 24);
                    int w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
                    int h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
                    return Sprite.Create(Path.GetFileName(path), w / 100f, h / 100f);
                });
            return null;
        }

        static Object Cached(string file, Func<Object> make)
        {
            if (!cache.TryGetValue(file, out var o) || !o) cache[file] = o = make();
            return o;
        }
    }

    public static class PlayerPrefs
    {
        public class Entry
        {
            [XmlAttribute] public string key;
            public string value;
        }

        static string folderPath = AppContext.BaseDirectory;
        static Dictionary<string, Entry> data;

        // The folder holding playerprefs.xml; setting it makes the next use read from there.
        public static string folder { get => folderPath; set { folderPath = value; data = null; } }
        static string FilePath => Path.Combine(folderPath, "playerprefs.xml");
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Entry>));

        internal static void Unload() { data = null; }

        static Dictionary<string, Entry> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, Entry>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using var r = XmlReader.Create(FilePath, new XmlReaderSettings { CheckCharacters = false });
                        foreach (var e in (List<Entry>)serializer.Deserialize(r)) data[e.key] = e;
                    }
                    catch (Exception ex) { Debug.LogError("PlayerPrefs: can't read " + FilePath + ": " + ex.Message); }
                }
                return data;
            }
        }

        /// <summary>
        /// The file is written only by this call in this stub; the engine also writes PlayerPrefs
        /// to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(folderPath);
            var settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize, CheckCharacters = false };
            using var w = XmlWriter.Create(FilePath, settings);
            serializer.Serialize(w, new List<Entry>(Data.Values));
        }

        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var e) ? e.value ?? "" : defaultValue;
        public static void SetString(string key, string value) => Data[key] = new Entry { key = key, value = value ?? "" };
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
    }
}
