/// <summary>
/// 一个生长阶段的指令集
/// </summary>
[System.Serializable]
public class GrowthStage
{
}
