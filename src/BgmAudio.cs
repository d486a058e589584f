/// <summary>
/// 背景音乐，由 AudioCode.GetBgmAudio 映射为音乐名
/// </summary>
public enum BgmAudio
{
    None,
    LobbyBgm,
    WorkBgm,
    PlayBgm
}
