using System;

namespace FJson.Core
{
    /// <summary>
    /// 标记的类会一并序列化父类的字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FSerializeBaseClassAttribute : Attribute
    {
    }
}
