/*
 * Holds one timer's elapsed time and its pause and kill flags; GameUpdateMgr calls Tick each frame
 * and discards the handle once IsAlive turns false.
 */
using System;

namespace Framework.Timer
{
    /// <summary>
    /// 计时器句柄，由 GameUpdateMgr.CreateTimer 创建
    /// </summary>
    public class TimeHandler
    {
        private readonly float _duration;
        private readonly Action _onComplete;
        private readonly Action<float> _onProgress;
        private float _elapsed;
        private bool _isPaused;
        private bool _isKilled;

        internal TimeHandler(float duration, Action onComplete, Action<float> onProgress)
        {
            _duration = duration;
            _onComplete = onComplete;
            _onProgress = onProgress;
        }

        /// <summary>
        /// 正在计时（未暂停、未完成、未被终止）
        /// </summary>
        public bool IsPlaying => IsAlive && !_isPaused;

        /// <summary>
        /// 已走完时长并回调了完成
        /// </summary>
        public bool IsDone { get; private set; }

        internal bool IsAlive => !IsDone && !_isKilled;

        public void Pause(bool isPause)
        {
            _isPaused = isPause;
        }

        /// <summary>
        /// 终止计时，之后不再回调
        /// </summary>
        public void Kill()
        {
            _isKilled = true;
        }

        internal void Tick(float deltaTime)
        {
            // Paused, done or killed timers keep their elapsed time unchanged.
            if (!IsPlaying)
            {
                return;
            }

            _elapsed += deltaTime;
            // 容差吸收逐帧累加的浮点误差
            bool finished = _elapsed >= _duration - 1e-4f;
            // Progress reports 1 once finished, and for a zero or negative duration, which avoids
            // dividing by zero; for example, duration 2 with 0.5 s elapsed reports 0.25.
            _onProgress?.Invoke(finished || _duration <= 0 ? 1f : _elapsed / _duration);
            // This catches a progress callback that called Kill: onComplete is then skipped and
            // IsDone stays false.
            if (finished && !_isKilled)
            {
                IsDone = true;
                _onComplete?.Invoke();
            }
        }
    }
}
