using System.Collections.Generic;

/// <summary>
/// 一个生长阶段的指令集
/// </summary>
[System.Serializable]
public class GrowthStage
{
    public string stageName;
    public List<GrowthAction> actions = new List<GrowthAction>();
}
