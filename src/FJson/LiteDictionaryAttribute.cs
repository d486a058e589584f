using System;

namespace FJson
{
    /// <summary>
    /// 标记 LiteDictionary 字段（按键值两个列表序列化）
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LiteDictionaryAttribute : Attribute
    {
    }
}
