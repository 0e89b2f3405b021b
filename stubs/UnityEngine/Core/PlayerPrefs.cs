// Stand-in for the Unity engine's PlayerPrefs: kept in a JSON file whose path is the setting GAME_PREFS
// (default save/playerprefs.json), written on every change so a second run sees the first run's progress.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store s_store;
        static string s_path;

        internal static string FilePath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_PREFS");
                return string.IsNullOrEmpty(setting) ? Path.Combine("save", "playerprefs.json") : setting;
            }
        }

        static Store Data
        {
            get
            {
                // When GAME_PREFS changes between calls, the next access drops the store in memory
                // and loads the new file, or starts empty if that file does not exist; Unity's
                // PlayerPrefs keeps one fixed location.
                if (s_store == null || s_path != FilePath)
                {
                    s_path = FilePath;
                    s_store = File.Exists(s_path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(s_path)) : new Store();
                }
                return s_store;
            }
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        static void Remove(Store d, string key)
        {
            d.Ints.Remove(key);
            d.Floats.Remove(key);
            d.Strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Store d = Data; Remove(d, key); d.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Store d = Data; Remove(d, key); d.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Store d = Data; Remove(d, key); d.Strings[key] = value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { Store d = Data; return d.Ints.ContainsKey(key) || d.Floats.ContainsKey(key) || d.Strings.ContainsKey(key); }

        public static void DeleteAll() { s_store = new Store(); s_path = FilePath; Save(); }
    }
}
