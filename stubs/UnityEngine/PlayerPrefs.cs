// Stands in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps int and string preferences in two dictionaries, read from PlayerPrefs.json the first
    /// time any of them is used. Setting a key first removes it from both dictionaries, so each key
    /// holds one type, and only Save writes the file.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string file;

        /// <summary>Reads the file of the current persistent data folder (once; again at Engine.Reset).</summary>
        internal static void Load()
        {
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        static Store Data
        {
            get
            {
                if (store == null) Load();
                return store;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        /// <summary>Writes the file (also done at quit).</summary>
        public static void Save()
        {
            Store data = Data;
            File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
