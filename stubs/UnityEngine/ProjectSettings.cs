// Stand-in for Unity's player settings: the values read from Assets/Settings/ProjectSettings.asset.
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    internal static class ProjectSettings
    {
        public static string Get(string key, string fallback)
        {
            var path = Path.Combine(Application.dataPath, "Settings", "ProjectSettings.asset");
            if (!File.Exists(path)) return fallback;
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            return doc.RootElement.TryGetProperty("fields", out var fields) && fields.TryGetProperty(key, out var v)
                ? v.ToString()
                : fallback;
        }
    }
}
