/*
 * Adds open and close sounds to a panel, and can lower the background music while the panel is
 * open. On open, if BseVolumeScaleOffset is not 1, BGM fades to MusicValue times the offset over
 * BseVolumeScaleTime, and close fades it back to MusicValue. The open sound plays through a delay
 * timer. The close sound plays at once, and the close handler kills any open sound still waiting.
 * SeAudio.None turns either sound off.
 */
using System;
using Framework.Audio;
using Framework.Timer;
using Framework.Utils.Extend;
using IcecreamView;
using UnityEngine;

namespace Views.Common
{
    public class CommonAudioModule : IC_AbstractModule
    {
        [SerializeField] private AudioData _openAudioData = new(SeAudio.PanelPop_Pop01);
        [SerializeField] private AudioData _closeAudioData = new(SeAudio.PanelPop_Pop02);

        /// <summary>
        /// Serialized settings for one sound: which clip, whether it loops, the delay before it
        /// starts in seconds (used only for the open sound) and its volume.
        /// </summary>
        [Serializable]
        public class AudioData
        {
            public SeAudio AudioName;
            public bool IsLoop;
            public float Delay;
            public float Volume = 1;

            public AudioData(SeAudio audioName)
            {
                AudioName = audioName;
            }
        }

        [Header("页面打开时，环境音效缩放系数")]
        public float BseVolumeScaleOffset = 1f;
        [Header("页面打开时，环境音效缩放时间")]
        public float BseVolumeScaleTime = 0.35f;
        
        private TimeHandler _timeHandler;

        public override void OnOpenView(IC_ViewData msgData)
        {
            // With an offset of 0.5 and a MusicValue of 0.8, BGM fades to 0.4 over 0.35 s; an
            // offset of 1 leaves BGM alone.
            if (!BseVolumeScaleOffset.Compare(1))
            {
                AudioManager.Instance.SetGlobalVolume(Framework.Audio.AudioType.BGM,
                    AudioManager.Instance.MusicValue * BseVolumeScaleOffset,
                    BseVolumeScaleTime
                );
            }
            
            // A pending open sound from an earlier open is cancelled, so reopening quickly does
            // not play it twice.
            _timeHandler?.Kill();
            if (_openAudioData.AudioName != SeAudio.None)
            {
                _timeHandler = GameUpdateMgr.Instance.CreateTimer(_openAudioData.Delay,
                    () => { AudioManager.Instance.PlaySoundEffect(
                            _openAudioData.AudioName,
                            _openAudioData.Volume,
                            loop: _openAudioData.IsLoop
                            ); }
                );
            }
        }

        public override void OnCloseView()
        {
            if (!BseVolumeScaleOffset.Compare(1))
            {
                // The fade target is the current MusicValue, not the volume that was in place
                // before opening.
                AudioManager.Instance.SetGlobalVolume(Framework.Audio.AudioType.BGM,
                    AudioManager.Instance.MusicValue,
                    BseVolumeScaleTime
                );
            }
                
            // Stops a delayed open sound that has not started yet, so it cannot play after the
            // panel has closed.
            _timeHandler?.Kill();
            if (_closeAudioData.AudioName != SeAudio.None)
            {
                AudioManager.Instance.PlaySoundEffect(
                    _closeAudioData.AudioName,
                    _closeAudioData.Volume,
                    loop: _closeAudioData.IsLoop
                );
            }
        }
    }
}
