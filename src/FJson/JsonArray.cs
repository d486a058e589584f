using System.Collections.Generic;

namespace FJson
{
    /// <summary>
    /// JSON 数组，元素与 JsonObject 的值同类
    /// </summary>
    public class JsonArray : List<object>
    {
    }
}
