// Stands in for UnityEngine.PlayerPrefs: string keys kept in <persistentDataPath>/PlayerPrefs.txt (JSON), read on first use, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return store;
            }
        }

        /// <summary>
        /// Private here and called after every SetString, DeleteKey and DeleteAll, unlike Unity,
        /// which has a public Save and otherwise writes its preferences to disk when the
        /// application quits.
        /// </summary>
        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return Data.TryGetValue(key, out string v) ? v : "";
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Dictionary<string, string>();
            Save();
        }
    }
}
