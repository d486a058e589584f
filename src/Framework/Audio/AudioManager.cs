/*
 * Plays audio clips supplied by an IAudioSourceHandler on AudioSource components of this
 * GameObject, and drives volume per type. Each type has a saved player value and a current global
 * volume that can fade toward a target. Every playing AudioTrack multiplies its own volume by that
 * global volume each frame. Update advances fades, refreshes track volumes, and recycles the
 * source of any track that stopped, telling the handler the clip is no longer used.
 */
using System.Collections.Generic;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Framework.Audio
{
    /// <summary>
    /// 音频管理：播放由 IAudioSourceHandler 加载的音频；音量分类型设置、渐变并保存
    /// </summary>
    public class AudioManager : MgrMonoBase<AudioManager>
    {
        private IAudioSourceHandler _handler;

        /// <summary>
        /// 玩家设置的音量
        /// </summary>
        private readonly Dictionary<AudioType, float> _values = new Dictionary<AudioType, float>
        {
            { AudioType.BGM, 1f }, { AudioType.BSE, 1f }, { AudioType.SE, 1f }
        };

        /// <summary>
        /// 当前全局音量，SetGlobalVolume 可使其渐变
        /// </summary>
        private readonly Dictionary<AudioType, float> _globalVolumes = new Dictionary<AudioType, float>();

        /// <summary>
        /// Running fades per type: start volume, target volume, duration, and seconds elapsed so
        /// far.
        /// </summary>
        private readonly Dictionary<AudioType, (float from, float to, float time, float elapsed)> _fades =
            new Dictionary<AudioType, (float, float, float, float)>();

        private readonly List<AudioTrack> _tracks = new List<AudioTrack>();
        /// <summary>
        /// AudioSources from finished tracks, reused before any new component is added.
        /// </summary>
        private readonly Stack<AudioSource> _freeSources = new Stack<AudioSource>();
        private AudioTrack _bgm;

        /// <summary>
        /// Seeds a global volume for every type so that Play and Update can read
        /// _globalVolumes[type] even before Init is called.
        /// </summary>
        protected override void InitMgr()
        {
            foreach (var pair in _values)
            {
                _globalVolumes[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// 设置音频加载器与保存过的音量
        /// </summary>
        public void Init(IAudioSourceHandler handler, float musicValue, float bseValue, float soundValue)
        {
            _handler = handler;
            _values[AudioType.BGM] = _globalVolumes[AudioType.BGM] = musicValue;
            _values[AudioType.BSE] = _globalVolumes[AudioType.BSE] = bseValue;
            _values[AudioType.SE] = _globalVolumes[AudioType.SE] = soundValue;
        }

        /// <summary>
        /// 音乐音量，设置时立即生效并保存
        /// </summary>
        public float MusicValue
        {
            get => _values[AudioType.BGM];
            set => SetValue(AudioType.BGM, value);
        }

        /// <summary>
        /// 音效音量，设置时立即生效并保存
        /// </summary>
        public float SoundValue
        {
            get => _values[AudioType.SE];
            set => SetValue(AudioType.SE, value);
        }

        private void SetValue(AudioType type, float value)
        {
            _values[type] = value;
            SetGlobalVolume(type, value, 0);
            // All three values are saved together on every change. Without a handler the change
            // still applies but is not saved.
            _handler?.SaveVolume(_values[AudioType.BGM], _values[AudioType.BSE], _values[AudioType.SE]);
        }

        /// <summary>
        /// 在 seconds 秒内把该类型的全局音量渐变到 volume（不保存）
        /// </summary>
        public void SetGlobalVolume(AudioType type, float volume, float seconds)
        {
            // A new request cancels any fade in progress, and a zero or negative duration applies
            // the volume at once.
            _fades.Remove(type);
            if (seconds <= 0)
            {
                _globalVolumes[type] = volume;
                return;
            }

            // The fade starts from the current global volume, which may be partway through an
            // earlier fade.
            _fades[type] = (_globalVolumes[type], volume, seconds, 0);
        }

        public AudioTrack PlaySound(string name, float volume = 1, float inTime = 0, bool loop = false)
        {
            return Play(AudioType.SE, name, volume, inTime, loop);
        }

        /// <summary>
        /// 播放背景音乐，替换正在播放的音乐
        /// </summary>
        public void PlayBGM(string name, float volume = 1, float inTime = 0.5f, bool loop = true)
        {
            // The old track is only stopped here; Update recycles its source on the next frame. If
            // the new clip is missing, _bgm becomes null.
            _bgm?.Stop();
            _bgm = Play(AudioType.BGM, name, volume, inTime, loop);
        }

        private AudioTrack Play(AudioType type, string name, float volume, float inTime, bool loop)
        {
            var clip = _handler?.GetAudioClip(type, name);
            if (clip == null)
            {
                Debug.LogWarning("音频不存在：" + type + " " + name);
                return null;
            }

            var source = _freeSources.Count > 0 ? _freeSources.Pop() : gameObject.AddComponent<AudioSource>();
            var track = new AudioTrack(type, name, source, clip, volume, inTime, loop);
            // Sets the starting volume at once; it is 0 when inTime is positive, so a fade-in
            // starts silent.
            track.Update(0, _globalVolumes[type]);
            _tracks.Add(track);
            return track;
        }

        private void Update()
        {
            // The keys are copied because writing _fades[type] back while enumerating the
            // dictionary would throw.
            foreach (var type in new List<AudioType>(_fades.Keys))
            {
                var fade = _fades[type];
                // Unscaled time keeps fades running while Time.timeScale is 0.
                fade.elapsed += Time.unscaledDeltaTime;
                // For example, a fade from 1 to 0 over 2 seconds gives 0.75 after 0.5 seconds.
                // Lerp clamps, so overshooting the duration lands exactly on the target.
                _globalVolumes[type] = Mathf.Lerp(fade.from, fade.to, fade.elapsed / fade.time);
                // The small tolerance ends the fade when float rounding leaves elapsed just below
                // the duration.
                if (fade.elapsed >= fade.time - 1e-4f)
                {
                    _fades.Remove(type);
                }
                else
                {
                    _fades[type] = fade;
                }
            }

            // 播放结束的音轨归还音源并释放音频引用
            foreach (var track in _tracks.ToArray())
            {
                // A stopped track, or a non-looping clip that reached its end, is no longer
                // playing and is recycled below.
                if (track.IsPlaying)
                {
                    track.Update(Time.unscaledDeltaTime, _globalVolumes[track.Type]);
                    continue;
                }

                _tracks.Remove(track);
                _freeSources.Push(track.Source);
                // Tracks exist only when the handler returned a clip, so _handler is set here.
                // This call balances the GetAudioClip call made in Play.
                _handler.OnAudioInvalid(track.Type, track.Name);
            }
        }
    }
}
