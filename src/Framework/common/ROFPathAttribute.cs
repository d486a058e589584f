/*
 * Tags a property with a table name; RofUtils.SetRofValue loads Rof/<name>.bytes for it and
 * assigns the constructed table.
 */
using System;

namespace Framework.common
{
    /// <summary>
    /// 标记由配置表填充的属性：表文件为 Assets/GameRes/Rof/&lt;name&gt;.bytes
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ROFPathAttribute : Attribute
    {
        public ROFPathAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
