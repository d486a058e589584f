/// <summary>
/// 生长点被激活后产生的子节点类型
/// </summary>
public enum GrowthPointType
{
    Branch,
    Leaf,
    Flower,
    Fruit
}
