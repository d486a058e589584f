/*
 * Names the ways an operation can change a property's value.
 */
namespace MVP.Data
{
    /// <summary>
    /// 对属性的操作
    /// </summary>
    public enum OperationType
    {
        Add,
        Multiply,
        RandomAddOrMultiply
    }
}
