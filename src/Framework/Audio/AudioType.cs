/*
 * Names the audio groups that IAudioSourceHandler uses when fetching or releasing clips, one per
 * saved volume.
 */
namespace Framework.Audio
{
    /// <summary>
    /// 音频类型：背景音乐、环境音、音效
    /// </summary>
    public enum AudioType
    {
        BGM,
        BSE,
        SE
    }
}
