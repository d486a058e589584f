/*
 * Cleans comma-separated number text from tables: Split drops blank entries and surrounding
 * spaces, and the entries are then rejoined or parsed as integers.
 */
using System;
using System.Collections.Generic;

namespace FJson
{
    /// <summary>
    /// 表格数值文本的解析
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// 逗号分隔的数值列表，去掉空白与空项后以逗号重新连接
        /// </summary>
        public static string DecodeRangeNum(string value)
        {
            // For example, " 1, ,2 ,x" gives "1,2,x"; nothing here checks that the entries are
            // numbers.
            return string.Join(",", Split(value));
        }

        /// <summary>
        /// 逗号分隔的数值列表中的整数
        /// </summary>
        public static List<int> DecodeRangeNumList(string value)
        {
            var result = new List<int>();
            foreach (var item in Split(value))
            {
                // Entries that are not integers are skipped, so " 1, ,2 ,x" gives [1, 2].
                if (int.TryParse(item, out var number))
                {
                    result.Add(number);
                }
            }

            return result;
        }

        private static string[] Split(string value)
        {
            // Null is treated as empty text and yields no entries.
            return (value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }
}
