/*
 * A JSON object node whose typed getters convert values through FJsonUtility.ToValue, with Is
 * checks to test a value's kind before reading it.
 */
using System.Collections.Generic;

namespace FJson
{
    /// <summary>
    /// JSON 对象：值为 string、long、double、bool、null、JsonObject 或 JsonArray
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public void Put(string key, object value)
        {
            this[key] = value;
        }

        /// <summary>
        /// 取值并转换为 T（数字与字符串互转）；键不存在或值为 null 时返回默认值
        /// </summary>
        public T GetObject<T>(string key)
        {
            // A value that is present but null still goes through ToValue, giving 0 or false for
            // value types. A long 5 read as a string gives "5".
            return TryGetValue(key, out var value) ? (T)FJsonUtility.ToValue(value, typeof(T)) : default;
        }

        public bool IsJsonObject(string key)
        {
            return TryGetValue(key, out var value) && value is JsonObject;
        }

        /// <summary>
        /// For a value that is not a JsonObject, the conversion falls through to Convert.ChangeType
        /// and throws, so test with IsJsonObject first.
        /// </summary>
        public JsonObject GetJsonObject(string key)
        {
            return GetObject<JsonObject>(key);
        }

        public bool IsJsonArray(string key)
        {
            return TryGetValue(key, out var value) && value is JsonArray;
        }

        public JsonArray GetJsonArray(string key)
        {
            return GetObject<JsonArray>(key);
        }
    }
}
