/*
 * Converts between C# objects and JSON text through a tree of JsonObject, JsonArray and plain
 * values. Reading parses text with System.Text.Json's JsonDocument, Read copies it into the tree,
 * and ToValue maps the tree onto a target type by reflection. Writing runs the other way: ToTree
 * builds the tree and System.Text.Json serializes it with the shared options. Both directions
 * choose an object's fields through Fields, whose result is cached per type and reused by reads
 * and writes.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using FJson.Core;

namespace FJson
{
    /// <summary>
    /// JSON 读写：公有字段与 [FSerialize] 私有字段，[FSerializeBaseClass] 时含父类字段
    /// </summary>
    public static class FJsonUtility
    {
        /// <summary>
        /// Relaxed escaping writes non-ASCII text as it is. Named float literals make NaN and
        /// infinities be written as strings instead of failing, and ToValue reads those strings
        /// back through Convert.ChangeType.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        private static readonly ConcurrentDictionary<Type, List<FieldInfo>> _fields = new ConcurrentDictionary<Type, List<FieldInfo>>();

        /// <summary>
        /// 解析 JSON 文本为 JsonObject，文本有误时抛出异常
        /// </summary>
        public static JsonObject ToObject(string json)
        {
            // Malformed text throws from JsonDocument.Parse. Valid JSON whose root is an array,
            // string, number or null throws a FormatException.
            return Parse(json) as JsonObject ?? throw new FormatException("JSON text is not an object");
        }

        public static T ToObject<T>(string json)
        {
            return (T)ToValue(Parse(json), typeof(T));
        }

        public static string ToJson(object obj)
        {
            // The object becomes a tree first, so the serializer only sees dictionaries, lists and
            // plain values, never the object's own properties.
            return JsonSerializer.Serialize(ToTree(obj), _options);
        }

        private static object Parse(string json)
        {
            // The tree is fully built before the using block disposes the document, because a
            // JsonElement cannot be read after its document is disposed.
            using var document = JsonDocument.Parse(json);
            return Read(document.RootElement);
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JsonObject();
                    foreach (var property in element.EnumerateObject())
                    {
                        obj[property.Name] = Read(property.Value);
                    }

                    return obj;
                case JsonValueKind.Array:
                    var array = new JsonArray();
                    foreach (var item in element.EnumerateArray())
                    {
                        array.Add(Read(item));
                    }

                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // Integers that fit in a long stay exact: 3 becomes long 3, while 3.5, or an
                    // integer too large for a long, falls back to double.
                    return element.TryGetInt64(out var number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }

        /// <summary>
        /// 对象转为 JsonObject/JsonArray/基础值的树
        /// </summary>
        private static object ToTree(object value)
        {
            // Strings must be caught here, before the IEnumerable test below; otherwise a string
            // would be written as an array of characters.
            if (value == null || value is string || value is decimal || value.GetType().IsPrimitive)
            {
                return value;
            }

            // Enums are written as their number, so the third member with default values becomes
            // 2. ToValue accepts either this number or the member name.
            if (value is Enum)
            {
                return Convert.ToInt64(value);
            }

            // This is tested before IEnumerable because a dictionary is also enumerable. Keys
            // become invariant-culture strings, so a key of 1.5 is written as "1.5" whatever the
            // current culture.
            if (value is IDictionary dictionary)
            {
                var obj = new JsonObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToTree(entry.Value);
                }

                return obj;
            }

            if (value is IEnumerable list)
            {
                var array = new JsonArray();
                foreach (var item in list)
                {
                    array.Add(ToTree(item));
                }

                return array;
            }

            // Anything else is written field by field, using the names chosen by Fields. A
            // LiteDictionary lands here and is written as its two [FSerialize] lists.
            var result = new JsonObject();
            foreach (var field in Fields(value.GetType()))
            {
                result[field.Name] = ToTree(field.GetValue(value));
            }

            return result;
        }

        /// <summary>
        /// JSON 树的值转为指定类型；对象经无参构造创建，JSON 中没有的字段保留初始值
        /// </summary>
        internal static object ToValue(object node, Type type)
        {
            // A JSON null gives a value type its zero value and a reference type null.
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            // A node that already has the wanted type is returned as it is, so asking for a
            // JsonObject, string or long hands back the same tree instance.
            if (type.IsInstanceOfType(node))
            {
                return node;
            }

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                // Names go through Enum.Parse, which throws on an unknown name. Numbers go through
                // Enum.ToObject, which accepts any value, so 7 becomes an enum value even when no
                // member has it.
                return node is string name ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(node));
            }

            if (node is JsonArray array)
            {
                // An array target is sized from the JSON array and each element is converted to
                // the element type; for example, [1,2] into int[] turns each long into an int.
                if (type.IsArray)
                {
                    var elementType = type.GetElementType();
                    var result = Array.CreateInstance(elementType, array.Count);
                    for (int i = 0; i < array.Count; i++)
                    {
                        result.SetValue(ToValue(array[i], elementType), i);
                    }

                    return result;
                }

                // Other collection targets are filled through the public Add that takes the first
                // generic argument, which List<T> and HashSet<T> provide.
                var itemType = type.GetGenericArguments()[0];
                var collection = Create(type);
                var add = type.GetMethod("Add", new[] { itemType });
                foreach (var item in array)
                {
                    add.Invoke(collection, new[] { ToValue(item, itemType) });
                }

                return collection;
            }

            if (node is JsonObject obj)
            {
                var target = Create(type);
                if (target is IDictionary dictionary)
                {
                    var arguments = type.GetGenericArguments();
                    foreach (var pair in obj)
                    {
                        // Keys arrive as strings and are converted to the key type, so "5" becomes
                        // 5 for a Dictionary<int, string>.
                        dictionary[ToValue(pair.Key, arguments[0])] = ToValue(pair.Value, arguments[1]);
                    }

                    return dictionary;
                }

                // Only fields present in the JSON are set: missing fields keep whatever Create
                // gave them, and extra JSON keys are ignored.
                foreach (var field in Fields(type))
                {
                    if (obj.TryGetValue(field.Name, out var value))
                    {
                        field.SetValue(target, ToValue(value, field.FieldType));
                    }
                }

                return target;
            }

            // Remaining values go through Convert.ChangeType with invariant culture, for example
            // long 5 to int or "5" to int. A long outside the target's range throws
            // OverflowException.
            return Convert.ChangeType(node, type, CultureInfo.InvariantCulture);
        }

        private static object Create(Type type)
        {
            // A parameterless constructor, public or not (allowed by the true argument), is used
            // so that field initializers run.
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }

            // Without such a constructor, no constructor runs at all, so fields absent from the
            // JSON are left at zero or null rather than their declared initial values.
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// 参与序列化的字段：实例公有字段与 [FSerialize] 字段，类标记 [FSerializeBaseClass] 时继续取父类
        /// </summary>
        private static List<FieldInfo> Fields(Type type)
        {
            return _fields.GetOrAdd(type, t =>
            {
                var list = new List<FieldInfo>();
                // Fields are collected from the type upward, with derived fields before base
                // fields; reaching System.Object ends the walk.
                for (var current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(FSerializeAttribute), false))
                        {
                            list.Add(field);
                        }
                    }

                    // The walk climbs one more level only while the current class carries
                    // [FSerializeBaseClass]. Because inherit is true, a marker on an ancestor
                    // counts as well.
                    if (!current.IsDefined(typeof(FSerializeBaseClassAttribute), true))
                    {
                        break;
                    }
                }

                return list;
            });
        }
    }
}
