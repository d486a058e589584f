using System;

namespace FJson.Core
{
    /// <summary>
    /// 标记需要序列化的私有字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FSerializeAttribute : Attribute
    {
    }
}
