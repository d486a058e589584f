/// <summary>
/// 游戏发行渠道
/// </summary>
public enum GameChannel
{
    Official
}
