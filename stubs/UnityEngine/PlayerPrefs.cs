// Stand-in for Unity's PlayerPrefs: a JSON file in the save folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values != null && _loadedFrom == FilePath) return _values;
                _loadedFrom = FilePath;
                _values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return _values;
            }
        }

        private static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each set writes the whole file at once here, while Unity keeps changes in memory
            // until Save or until the application quits.
            Save();
        }

        public static void SetString(string key, string value) => Put(key, value);

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
