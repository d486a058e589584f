/// <summary>
/// 生长指令的类型
/// </summary>
public enum ActionType
{
    Spawn, // 在插座上生成部件
    Replace, // 把部件换成另一种
    Scale // 修改缩放
}
