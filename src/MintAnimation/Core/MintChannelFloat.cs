/*
 * Receives eased progress from a tween and passes the float between the start and end values to a
 * callback. The update methods take boxed values and cast them, so a non-float argument throws
 * InvalidCastException.
 */
using System;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// float 通道：按进度在起止值之间插值（不限制在 0 到 1，回弹类缓动可以越界）
    /// </summary>
    public class MintChannelFloat : IMintChannel
    {
        private readonly Action<float> _onUpdate;
        private float _startValue;
        private float _endValue;

        public MintChannelFloat(Action<float> onUpdate, float startValue, float endValue)
        {
            _onUpdate = onUpdate;
            _startValue = startValue;
            _endValue = endValue;
        }

        public void OnProcessUpdate(float processValue)
        {
            // From 10 to 20, a back ease's progress of 1.1 gives 10 + 1.1 × 10 = 21.
            _onUpdate(Mathf.LerpUnclamped(_startValue, _endValue, processValue));
        }

        public void UpdateStartValue(object startValue)
        {
            _startValue = (float)startValue;
        }

        public void UpdateEndValue(object endValue)
        {
            _endValue = (float)endValue;
        }
    }
}
