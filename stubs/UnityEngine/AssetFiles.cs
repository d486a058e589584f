// Stand-in for Unity's asset import and serializer: reads the project's Assets/ folder (prefabs, .asset files and .anim clips as JSON, blank art and sound placeholders, atlases, text and bytes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class AssetFiles
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> _types;

        /// <summary>The file of an asset path ("Assets/..."); a path without extension matches the file with that stem.</summary>
        public static string Resolve(string assetPath)
        {
            if (string.IsNullOrEmpty(assetPath)) return null;
            var full = Path.Combine(Path.GetDirectoryName(Application.dataPath), assetPath.Replace('\\', '/').TrimStart('/'));
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var stem = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == stem)
                .OrderBy(f => f).FirstOrDefault();
        }

        /// <summary>The asset paths of the files in a folder and its subfolders, in name order.</summary>
        public static string[] List(string folderAssetPath)
        {
            var root = Path.GetDirectoryName(Application.dataPath);
            var dir = Path.Combine(root, folderAssetPath.Replace('\\', '/').Trim('/'));
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta") && !f.EndsWith(".tsv") && !f.EndsWith(".py"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(root, f).Replace('\\', '/')).ToArray();
        }

        /// <summary>Loads the asset as the given type; null when there is no such file or it holds no such object.</summary>
        public static Object Load(string assetPath, Type type)
        {
            var file = Resolve(assetPath);
            if (file == null) return null;
            type ??= typeof(Object);
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var stem = Path.GetFileNameWithoutExtension(file);
            // Pictures are not decoded: each .png or .jpg loads as a new 100×100 texture named
            // after the file, where Unity imports the image's own pixels and size.
            if (ext == ".png" || ext == ".jpg")
            {
                var tex = (Texture2D)Cached(file, () => Blank(stem));
                if (type.IsAssignableFrom(typeof(Texture2D))) return tex;
                if (type == typeof(Sprite)) return Cached(file + "#sprite", () => Named(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)), stem));
                return null;
            }
            Object asset = ext switch
            {
                ".prefab" => Cached(file, () => ReadPrefab(file)),
                ".asset" or ".anim" => Cached(file, () => ReadScriptable(file)),
                ".wav" or ".mp3" or ".ogg" => Cached(file, () => new AudioClip { name = stem }),
                ".spriteatlas" => Cached(file, () => new SpriteAtlas(JsonSerializer.Deserialize<string[]>(File.ReadAllText(file))) { name = stem }),
                _ => Cached(file, () => new TextAsset(File.ReadAllBytes(file)) { name = stem })
            };
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>Every asset of the folder and its subfolders that loads as the type.</summary>
        public static Object[] LoadAll(string folderAssetPath, Type type) =>
            List(folderAssetPath).Select(p => Load(p, type)).Where(o => o != null).ToArray();

        /// <summary>Forgets the loaded assets, as unloading does; a later load reads the file again.</summary>
        public static void Unload(string assetPath = null)
        {
            if (assetPath == null)
            {
                Cache.Clear();
                return;
            }
            var file = Resolve(assetPath);
            foreach (var key in Cache.Keys.Where(k => k == file || k.StartsWith(file + "#")).ToArray()) Cache.Remove(key);
        }

        /// <summary>The blank placeholder of a missing picture, at the engine's default size of a new UI element.</summary>
        internal static Texture2D Blank(string name) => new Texture2D(100, 100) { name = name };

        private static Object Named(Object o, string name)
        {
            o.name = name;
            return o;
        }

        private static Object Cached(string key, Func<Object> make)
        {
            if (Cache.TryGetValue(key, out var o) && o != null) return o;
            return Cache[key] = make();
        }

        private static Type FindType(string name)
        {
            if (_types == null)
            {
                _types = new Dictionary<string, Type>();
                var duplicates = new HashSet<string>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in types)
                    {
                        if (t.FullName == null || t.IsGenericTypeDefinition) continue;
                        _types[t.FullName.Replace('+', '.')] = t;
                        // the engine's own types may be named without their namespace
                        if (asm != typeof(AssetFiles).Assembly) continue;
                        if (!_types.TryAdd("~" + t.Name, t) && _types["~" + t.Name] != t) duplicates.Add("~" + t.Name);
                    }
                }
                foreach (var d in duplicates) _types.Remove(d);
            }
            if (_types.TryGetValue(name, out var found) || _types.TryGetValue("~" + name, out found)) return found;
            // An unknown type throws and stops the whole load, where Unity keeps loading the
            // prefab and leaves that component as a missing script.
            throw new InvalidDataException($"Unknown type '{name}' in an asset file");
        }

        /// <summary>A ScriptableObject (.asset) or an animation clip (.anim): {"type":..., "fields":{...}}.</summary>
        private static Object ReadScriptable(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var root = doc.RootElement;
            var so = (Object)Activator.CreateInstance(FindType(root.GetProperty("type").GetString()), true);
            so.name = Path.GetFileNameWithoutExtension(file);
            if (root.TryGetProperty("fields", out var fields)) SetFields(so, fields, null);
            (so as ScriptableObject)?.AfterClone();
            return so;
        }

        private static GameObject ReadPrefab(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var pending = new List<(object target, JsonElement fields)>();
            var go = Build(doc.RootElement, null, pending);
            foreach (var (target, fields) in pending) SetFields(target, fields, go);
            return go;
        }

        private static GameObject Build(JsonElement node, Transform parent, List<(object, JsonElement)> pending)
        {
            var comps = node.TryGetProperty("components", out var c) ? c.EnumerateArray().ToList() : new List<JsonElement>();
            var types = comps.Select(e => FindType(e.GetProperty("type").GetString())).ToList();
            var name = node.TryGetProperty("name", out var n) ? n.GetString() : "GameObject";
            var go = new GameObject(name, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), false);
            if (node.TryGetProperty("active", out var active)) go.activeSelfField = active.GetBoolean();
            if (parent != null) go.transform.AttachTo(parent);
            for (int i = 0; i < comps.Count; i++)
            {
                Component comp;
                if (typeof(Transform).IsAssignableFrom(types[i])) comp = go.transform;
                else
                {
                    comp = (Component)Activator.CreateInstance(types[i], true);
                    comp.gameObject = go;
                    go.components.Add(comp);
                }
                if (comps[i].TryGetProperty("fields", out var fields)) pending.Add((comp, fields));
            }
            if (node.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray()) Build(child, go.transform, pending);
            }
            return go;
        }

        private static void SetFields(object target, JsonElement fields, GameObject prefabRoot)
        {
            foreach (var prop in fields.EnumerateObject())
            {
                MemberInfo member = null;
                // Any field, public or private, and any property of the JSON name is set, and a
                // name with no match throws; Unity's serializer fills only serialized fields and
                // silently skips names it does not know.
                for (var t = target.GetType(); t != null && member == null; t = t.BaseType)
                {
                    member = (MemberInfo)t.GetField(prop.Name, Flags | BindingFlags.DeclaredOnly)
                             ?? t.GetProperty(prop.Name, Flags | BindingFlags.DeclaredOnly);
                }
                if (member == null) throw new InvalidDataException($"{target.GetType().Name} has no field '{prop.Name}'");
                if (member is FieldInfo f) f.SetValue(target, Convert(prop.Value, f.FieldType, prefabRoot));
                else
                {
                    var p = (PropertyInfo)member;
                    p.SetValue(target, Convert(prop.Value, p.PropertyType, prefabRoot));
                }
            }
        }

        private static float[] Floats(JsonElement e) => e.EnumerateArray().Select(x => x.GetSingle()).ToArray();

        /// <summary>A JSON value as the field's type, the way DESIGN §5 writes it.</summary>
        private static object Convert(JsonElement e, Type type, GameObject prefabRoot)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return Reference(e.GetString(), type, prefabRoot);
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, e.GetString().Replace("|", ","))
                    : Enum.ToObject(type, e.GetInt64());
            }
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(e.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) { var v = Floats(e); return new Vector2(v[0], v[1]); }
            if (type == typeof(Vector2Int)) { var v = Floats(e); return new Vector2Int((int)v[0], (int)v[1]); }
            if (type == typeof(Vector3)) { var v = Floats(e); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
            if (type == typeof(Vector4)) { var v = Floats(e); return new Vector4(v[0], v[1], v[2], v[3]); }
            if (type == typeof(Quaternion)) { var v = Floats(e); return v.Length == 3 ? Quaternion.Euler(v[0], v[1], v[2]) : new Quaternion(v[0], v[1], v[2], v[3]); }
            if (type == typeof(Color)) { var v = Floats(e); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1); }
            if (type == typeof(Rect)) { var v = Floats(e); return new Rect(v[0], v[1], v[2], v[3]); }
            if (type.IsArray)
            {
                var items = e.EnumerateArray().Select(x => Convert(x, type.GetElementType(), prefabRoot)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in e.EnumerateArray()) list.Add(Convert(x, type.GetGenericArguments()[0], prefabRoot));
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            SetFields(obj, e, prefabRoot);
            return obj;
        }

        /// <summary>"#Child/Path" is an object inside the same prefab, "@Assets/..." another asset.</summary>
        private static object Reference(string text, Type type, GameObject prefabRoot)
        {
            if (text.StartsWith("@")) return Load(text.Substring(1), type);
            if (!text.StartsWith("#") || prefabRoot == null) throw new InvalidDataException($"Bad reference '{text}'");
            var t = text.Length == 1 ? prefabRoot.transform : prefabRoot.transform.Find(text.Substring(1));
            if (t == null) throw new InvalidDataException($"No object '{text}' in prefab {prefabRoot.name}");
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            return t.GetComponent(type) ?? throw new InvalidDataException($"No {type.Name} on '{text}' in prefab {prefabRoot.name}");
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes => (byte[])_bytes.Clone();
    }

    /// <summary>A sound; the placeholders are silent.</summary>
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Never set, so every clip reports a length of 0, where Unity gives the clip's duration in
        /// seconds.
        /// </summary>
        public float length { get; }
    }

    public sealed class Resources
    {
        /// <summary>
        /// Only Assets/Resources is searched, where Unity looks in every folder named Resources in
        /// the project.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)AssetFiles.Load("Assets/Resources/" + path, typeof(T));

        public static T[] LoadAll<T>(string path) where T : Object =>
            AssetFiles.LoadAll("Assets/Resources/" + path, typeof(T)).Cast<T>().ToArray();

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Every cached asset is dropped, used or not, and the returned operation is already
            // complete, where Unity unloads only the assets nothing references, in the background.
            AssetFiles.Unload();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly string[] _names;
        private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        public SpriteAtlas(string[] names)
        {
            _names = names;
        }

        public int spriteCount => _names.Length;

        public int GetSprites(Sprite[] sprites)
        {
            int count = Math.Min(sprites.Length, _names.Length);
            for (int i = 0; i < count; i++) sprites[i] = GetSprite(_names[i]);
            return count;
        }

        /// <summary>A blank sprite of the atlas by name; null when the atlas has none of that name.</summary>
        public Sprite GetSprite(string name)
        {
            if (Array.IndexOf(_names, name) < 0) return null;
            if (!_sprites.TryGetValue(name, out var s))
            {
                var tex = AssetFiles.Blank(name);
                s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = name;
                _sprites[name] = s;
            }
            return s;
        }
    }
}
