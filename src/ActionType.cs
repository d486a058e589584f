/// <summary>
/// 生长指令的类型
/// </summary>
public enum ActionType
{
}
