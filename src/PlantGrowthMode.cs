/// <summary>
/// 植物的生长体系
/// </summary>
public enum PlantGrowthMode
{
    SingleStem, // 单茎：根上长枝，枝上长叶、花、果
    LettuceType, // 生菜：整株为一张根图，按阶段缩放
    CornType // 玉米
}
