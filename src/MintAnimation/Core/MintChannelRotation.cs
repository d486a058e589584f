/*
 * Receives eased progress from a tween and passes the rotation between the start and end
 * quaternions to a callback. The update methods cast boxed values, so a non-Quaternion argument
 * throws InvalidCastException.
 */
using System;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// Quaternion 通道：按进度在起止值之间球面插值（不限制在 0 到 1，回弹类缓动可以越界）
    /// </summary>
    public class MintChannelRotation : IMintChannel
    {
        private readonly Action<Quaternion> _onUpdate;
        private Quaternion _startValue;
        private Quaternion _endValue;

        public MintChannelRotation(Action<Quaternion> onUpdate, Quaternion startValue, Quaternion endValue)
        {
            _onUpdate = onUpdate;
            _startValue = startValue;
            _endValue = endValue;
        }

        public void OnProcessUpdate(float processValue)
        {
            // SlerpUnclamped keeps turning along the same arc past the end rotation when progress
            // goes above 1.
            _onUpdate(Quaternion.SlerpUnclamped(_startValue, _endValue, processValue));
        }

        public void UpdateStartValue(object startValue)
        {
            _startValue = (Quaternion)startValue;
        }

        public void UpdateEndValue(object endValue)
        {
            _endValue = (Quaternion)endValue;
        }
    }
}
