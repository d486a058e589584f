using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    /// <summary>
    /// 播放器基类：持有参数和补间，子类给出起止值、通道和写回目标的方式。
    /// Each start of the tween reads the current TweenOptions and, with IsAutoStartValue, takes
    /// the start value from the target first.
    /// </summary>
    [Serializable]
    public abstract class MintPlayerBase
    {
        public MintTweenOptions TweenOptions = new MintTweenOptions(TweenType.Ui);
        public bool IsLocal;
        public bool IsAutoStartValue;

        public MintTween Tween { get; private set; }

        protected Transform _transform;

        /// <summary>
        /// Binds the target and builds the tween; subclasses look up their components before
        /// calling it and return false when one is missing.
        /// </summary>
        public virtual bool Init(Transform transform)
        {
            _transform = transform;
            if (IsAutoStartValue)
            {
                OnAutoStartValue();
            }
            Tween = new MintTween(() => TweenOptions, StartChannel);
            return true;
        }

        /// <summary>
        /// 从序列化步骤读取参数和起止值
        /// </summary>
        public void UpdateForMix(MintPlayerMix playerMix)
        {
            TweenOptions = playerMix.TweenOptions;
            IsLocal = playerMix.IsLocal;
            IsAutoStartValue = playerMix.IsAutoStartValue;
            SetMixData(playerMix);
        }

        protected abstract void SetMixData(MintPlayerMix playerMix);

        /// <summary>
        /// 用当前起止值创建通道
        /// </summary>
        protected abstract IMintChannel Channel();

        /// <summary>
        /// 从目标读取当前值作为起始值
        /// </summary>
        public abstract void OnAutoStartValue();

        private IMintChannel StartChannel()
        {
            if (IsAutoStartValue)
            {
                OnAutoStartValue();
            }
            return Channel();
        }
    }
}
