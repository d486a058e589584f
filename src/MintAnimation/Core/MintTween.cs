using System;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// 补间核心：按参数把通道的进度从 0 推到 1（IsFlip 时从 1 到 0），重复 LoopCount 次。
    /// MintTweenUpdater 在播放循环里用 Time.deltaTime 推进它。
    /// </summary>
    public class MintTween
    {
        private readonly Func<MintTweenOptions> _getOptions;
        private readonly Func<IMintChannel> _getChannel;
        private MintTweenOptions _options;
        private IMintChannel _channel;
        private float _time;
        private int _loop;
        private bool _isPlaying;
        private bool _isPaused;

        /// <summary>
        /// Raised after the last loop; not raised by Kill.
        /// </summary>
        public event Action OnComplete;

        /// <summary>
        /// Both functions are read at each start, so a start picks up the current options and
        /// start and end values.
        /// </summary>
        public MintTween(Func<MintTweenOptions> getOptions, Func<IMintChannel> getChannel)
        {
            _getOptions = getOptions;
            _getChannel = getChannel;
        }

        /// <summary>
        /// 从指定时间（秒）开始播放
        /// </summary>
        public void Start(float time = 0)
        {
            Refresh();
            _loop = 0;
            _time = time;
            _isPlaying = true;
            _isPaused = false;
            MintTweenUpdater.Add(this);
            Advance(0);
        }

        public void Pause()
        {
            _isPaused = true;
        }

        public void Resume()
        {
            _isPaused = false;
        }

        /// <summary>
        /// Stops where it stands, without the completion.
        /// </summary>
        public void Kill()
        {
            _isPlaying = false;
        }

        /// <summary>
        /// 跳到指定时间（秒，限制在 0 到 Duration 之间）并立即应用；播放中则从这里继续
        /// </summary>
        public void SetPlayTime(float time)
        {
            if (_channel == null)
            {
                Refresh();
            }
            _time = Mathf.Clamp(time, 0, _options.Duration);
            Apply(_options.Duration > 0 ? _time / _options.Duration : 1);
        }

        /// <summary>
        /// Called by the updater each frame; false once the tween no longer plays.
        /// </summary>
        internal bool Update(float deltaTime)
        {
            if (_isPlaying && !_isPaused)
            {
                Advance(deltaTime);
            }
            return _isPlaying;
        }

        private void Refresh()
        {
            _options = _getOptions();
            _channel = _getChannel();
        }

        private void Advance(float deltaTime)
        {
            _time += deltaTime;
            float duration = _options.Duration;
            while (_time >= duration)
            {
                if (++_loop >= Mathf.Max(1, _options.LoopCount))
                {
                    // Stopped before the callback, so the callback may start the tween again.
                    _isPlaying = false;
                    Apply(1);
                    OnComplete?.Invoke();
                    return;
                }
                _time = duration > 0 ? _time - duration : 0;
            }
            Apply(_time / duration);
        }

        private void Apply(float progress)
        {
            _channel.OnProcessUpdate(MintEaseAction.GetEaseAction(_options.EaseType, _options.IsFlip ? 1 - progress : progress));
        }
    }
}
