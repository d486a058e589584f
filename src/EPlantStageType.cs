/// <summary>
/// 渲染规则所对应的植物阶段
/// </summary>
public enum EPlantStageType
{
}
