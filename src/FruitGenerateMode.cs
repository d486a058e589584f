/// <summary>
/// 果实的生成方式
/// </summary>
public enum FruitGenerateMode
{
    OnGrowthPoint, // 长在生长点上
    ReplaceRoot // 取代根图
}
