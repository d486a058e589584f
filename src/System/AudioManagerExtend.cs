/*
 * Adds extension methods to AudioManager that take enum values for sound effects and background
 * music, resolve them to assets through AudioCode.Instance, and pass them to AudioManager's own
 * play calls. The None member of each enum means silence and is skipped.
 */
using Framework.Audio;
using System.AudioHandler;

namespace System
{
    public static class AudioManagerExtend
    {
        //点击的音效名单
        public const string NormalBtnSound = "click_Snappy";
        /// <summary>
        /// Names of the click sounds used for ordinary buttons and for war-style buttons.
        /// </summary>
        public const string WarBtnSound = "tick";

        /// <summary>
        /// 播放音效扩展
        /// </summary>
        /// <param name="audioManager"></param>
        /// <param name="seAudio"></param>
        /// <param name="volume"></param>
        /// <param name="inTime"></param>
        /// <param name="loop"></param>
        public static AudioTrack PlaySoundEffect(this AudioManager audioManager, SeAudio seAudio, float volume = 1, float inTime = 0, bool loop = false)
        {
            // With SeAudio.None no track is started and null is returned, so callers must check
            // the AudioTrack for null.
            if (seAudio != SeAudio.None)
            {
                return audioManager.PlaySound(AudioCode.Instance.GetSeAudio(seAudio), volume, inTime, loop);
            }
            return null;
        }

        /// <summary>
        /// 播放背景音乐扩展
        /// </summary>
        /// <param name="audioManager"></param>
        /// <param name="bgmAudio"></param>
        /// <param name="volume"></param>
        /// <param name="inTime"></param>
        /// <param name="isLoop"></param>
        public static void PlayBGM(this AudioManager audioManager, BgmAudio bgmAudio, float volume = 1f, float inTime = 0.5f, bool isLoop = true)
        {
            if (bgmAudio != BgmAudio.None)
            {
                // In C#, instance methods take precedence over extension methods, so this call
                // with the resolved value goes to AudioManager's own PlayBGM. Music defaults to a
                // 0.5 fade-in and looping, while sound effects default to no fade and no loop.
                audioManager.PlayBGM(AudioCode.Instance.GetBgmAudio(bgmAudio), volume, inTime, isLoop);
            }
        }
    }
}
