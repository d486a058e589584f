/*
 * Saves and loads whole objects as JSON files through FJsonUtility, one file per table and token
 * in the persistent data folder. Save writes at once and keeps the object; Release writes every
 * kept object again from its current state and then forgets them.
 */
using System.Collections.Generic;
using System.IO;
using FJson;
using UnityEngine;

namespace Framework.Save
{
    /// <summary>
    /// 存档读写：每个表与令牌一个 JSON 文件，放在 Application.persistentDataPath
    /// </summary>
    public class SaveControl<TKey>
    {
        /// <summary>
        /// 保存过的数据对象，Release 时按其当前内容再写一次
        /// </summary>
        private readonly Dictionary<string, object> _saved = new Dictionary<string, object>();

        public bool HasSave(TKey table, string token)
        {
            return File.Exists(FilePath(table, token));
        }

        /// <summary>
        /// 没有存档时返回 null；存档内容损坏时抛出异常
        /// </summary>
        public T Load<T>(TKey table, string token)
        {
            var path = FilePath(table, token);
            // Returns default(T), which is null for classes, when no file exists.
            return File.Exists(path) ? FJsonUtility.ToObject<T>(File.ReadAllText(path)) : default;
        }

        public void Save<T>(TKey table, T data, string token)
        {
            var path = FilePath(table, token);
            Write(path, data);
            // The object is kept by reference, so changes made after saving are written by
            // Release. Saving the same table and token again replaces the kept object.
            _saved[path] = data;
        }

        /// <summary>
        /// 把保存过的数据按当前内容写出后释放
        /// </summary>
        public void Release()
        {
            foreach (var pair in _saved)
            {
                Write(pair.Key, pair.Value);
            }

            _saved.Clear();
        }

        private static void Write(string path, object data)
        {
            // 先写临时文件再替换，写到一半中断不会损坏原存档
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, FJsonUtility.ToJson(data));
            File.Move(temp, path, true);
        }

        private static string FilePath(TKey table, string token)
        {
            // The table's ToString forms the file name; for example, table Player with token A1
            // gives Player_A1.json.
            return Path.Combine(Application.persistentDataPath, table + "_" + token + ".json");
        }
    }
}
