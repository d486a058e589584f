/*
 * An insertion-ordered map kept as two parallel lists, where the key at index i owns the value at
 * index i. Lookups scan the keys linearly, and the [FSerialize] lists let FJsonUtility write and
 * read it as two arrays.
 */
using System.Collections.Generic;
using FJson.Core;

namespace FJson
{
    /// <summary>
    /// 轻量字典：按插入顺序保存，Keys 与 Values 下标对齐，可被 FJson 序列化
    /// </summary>
    public class LiteDictionary<TKey, TValue>
    {
        [FSerialize] private readonly List<TKey> _keys = new List<TKey>();
        [FSerialize] private readonly List<TValue> _values = new List<TValue>();

        /// <summary>
        /// Returns the backing list itself, so edits made through it change the dictionary.
        /// </summary>
        public List<TKey> Keys => _keys;

        public List<TValue> Values => _values;

        public int Count => _keys.Count;

        /// <summary>
        /// 取不存在的键返回默认值；赋值时新增或覆盖
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                var index = _keys.IndexOf(key);
                return index < 0 ? default : _values[index];
            }
            set
            {
                var index = _keys.IndexOf(key);
                if (index < 0)
                {
                    Add(key, value);
                }
                else
                {
                    _values[index] = value;
                }
            }
        }

        /// <summary>
        /// Does not check for an existing key: a duplicate is appended, and the indexer then only
        /// sees the first one.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            _keys.Add(key);
            _values.Add(value);
        }

        public bool ContainsKey(TKey key)
        {
            return _keys.Contains(key);
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }
    }
}
