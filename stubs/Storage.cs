// Stand-in for Unity's PlayerPrefs (in memory, kept in a file when the host names one) and
// Resources (read from the Resources folder beside the program: a .txt file is a TextAsset, any
// other file a blank inactive prefab).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Reads the saved values from path, and writes them there from now on.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
                foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(kv => kv.Length == 3))
                    values[kv[0]] = kv[1] == "i" ? int.Parse(kv[2]) : (object)kv[2];
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path, System.Type systemTypeInstance = null)
        {
            string full = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(full + ".txt"))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(full + ".txt") };
            string dir = Path.GetDirectoryName(full);
            if (systemTypeInstance == typeof(TextAsset) || !Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Length == 0)
                return null;
            var prefab = new GameObject(Path.GetFileName(path));
            prefab.SetActive(false);
            return prefab;
        }
    }
}
