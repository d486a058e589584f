using System;
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    /// <summary>
    /// 单步动画组件基类：子类给出播放器，基类在第一次使用时绑定到本物体并控制它的补间。
    /// Each start reads the player's current options and start value.
    /// </summary>
    public abstract class MintAnimBase : MonoBehaviour, IMintAnim
    {
        /// <summary>启用时自动从头播放</summary>
        public bool IsAutoPlay = false;

        private bool _isInit;
        private Action _onceOnComplete;

        /// <summary>
        /// 本组件的播放器
        /// </summary>
        public abstract MintPlayerBase MintAnimation();

        private bool Init()
        {
            if (!_isInit && MintAnimation().Init(transform))
            {
                MintAnimation().Tween.OnComplete += OnCompleteAnim;
                _isInit = true;
            }
            return _isInit;
        }

        private void OnEnable()
        {
            if (IsAutoPlay)
            {
                StartAnim();
            }
        }

        /// <summary>
        /// Kills the tween so it no longer writes to this object.
        /// </summary>
        private void OnDestroy()
        {
            if (_isInit)
            {
                MintAnimation().Tween.Kill();
            }
        }

        /// <summary>
        /// The callback fires once on the next completion or stop, and is then dropped.
        /// </summary>
        public void StartAnim(Action onceCallback)
        {
            _onceOnComplete = onceCallback;
            StartAnim();
        }

        public void StartAnim()
        {
            if (Init())
            {
                MintAnimation().Tween.Start();
            }
        }

        public void PauseAnim()
        {
            if (_isInit)
            {
                MintAnimation().Tween.Pause();
            }
        }

        public void ResumeAnim()
        {
            if (_isInit)
            {
                MintAnimation().Tween.Resume();
            }
        }

        /// <summary>
        /// Stops where it stands; like the animator's stop, it still fires the one-shot callback.
        /// </summary>
        public void StopAnim()
        {
            if (_isInit)
            {
                MintAnimation().Tween.Kill();
                OnCompleteAnim();
            }
        }

        /// <summary>
        /// 跳到指定时间（秒）
        /// </summary>
        public void SetPlayTime(float time)
        {
            if (Init())
            {
                MintAnimation().Tween.SetPlayTime(time);
            }
        }

        private void OnCompleteAnim()
        {
            var callback = _onceOnComplete;
            _onceOnComplete = null;
            callback?.Invoke();
        }
    }
}
