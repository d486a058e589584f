/// <summary>
/// 植物部件类型；预制体按名字中包含的类型名匹配
/// </summary>
public enum PartType
{
}
