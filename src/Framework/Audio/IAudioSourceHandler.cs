using UnityEngine;

namespace Framework.Audio
{
    /// <summary>
    /// 音频资源的加载、引用计数与音量保存，由游戏实现
    /// </summary>
    public interface IAudioSourceHandler
    {
        /// <summary>
        /// 取得音频并增加引用；不存在时返回 null
        /// </summary>
        AudioClip GetAudioClip(AudioType audioType, string audioName);

        /// <summary>
        /// 一次播放结束，减少引用
        /// </summary>
        void OnAudioInvalid(AudioType audioGroup, string audioName);

        void SaveVolume(float bgm, float bse, float se);
    }
}
