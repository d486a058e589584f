/*
 * Four node kinds, numbered 0 to 3 in declaration order.
 */
namespace Game.CropSystem
{
    /// <summary>
    /// 作物节点类型
    /// </summary>
    public enum ECropNodeType
    {
        Main,
        Branch,
        Flower,
        Fruit
    }
}
