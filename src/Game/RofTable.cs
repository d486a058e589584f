/*
 * Parses a binary table into rows, keeping file order in a list and an ID index in a dictionary.
 * Each row type reads itself through ReadBody and returns the offset where the next row begins, so
 * rows must be read strictly in sequence.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// 配置表：大端 int 行数，随后按行类的 ReadBody 依次读出各行
    /// </summary>
    public class RofTable<T> where T : IRofBase, new()
    {
        private readonly List<T> _rows = new List<T>();
        private readonly Dictionary<int, T> _byId = new Dictionary<int, T>();

        public RofTable(byte[] data)
        {
            // Null data, or data shorter than the 4-byte count, gives an empty table.
            if (data == null || data.Length < 4) return;
            // For example, the bytes 00 00 01 02 give 258 rows.
            int count = data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3];
            int offset = 4;
            for (int i = 0; i < count; i++)
            {
                var row = new T();
                offset = row.ReadBody(data, offset);
                _rows.Add(row);
                // With duplicate IDs, GetDataByID returns the first row; every row still stays in
                // the list.
                _byId.TryAdd(row.ID, row);
            }
        }

        public int RowNum => _rows.Count;

        /// <summary>
        /// 全部行，按文件中的顺序
        /// </summary>
        public List<T> GetAllRow()
        {
            // This returns the internal list, so changes made by callers alter the table.
            return _rows;
        }

        /// <summary>
        /// 按 ID 取行，不存在时返回 null
        /// </summary>
        public T GetDataByID(int id)
        {
            // default is null for class rows and a zero-filled value for struct rows.
            return _byId.TryGetValue(id, out var row) ? row : default;
        }

        public T GetDataByRow(int index)
        {
            return _rows[index];
        }
    }
}
