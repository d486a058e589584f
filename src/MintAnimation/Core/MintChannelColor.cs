/*
 * Receives eased progress from a tween and passes the color between the start and end values to a
 * callback. The update methods take boxed values and cast them, so a non-Color argument throws
 * InvalidCastException.
 */
using System;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// Color 通道：按进度在起止值之间插值（不限制在 0 到 1，回弹类缓动可以越界）
    /// </summary>
    public class MintChannelColor : IMintChannel
    {
        private readonly Action<Color> _onUpdate;
        private Color _startValue;
        private Color _endValue;

        public MintChannelColor(Action<Color> onUpdate, Color startValue, Color endValue)
        {
            _onUpdate = onUpdate;
            _startValue = startValue;
            _endValue = endValue;
        }

        public void OnProcessUpdate(float processValue)
        {
            // From black to white with both alphas at 1, progress 0.5 gives (0.5, 0.5, 0.5, 1).
            _onUpdate(Color.LerpUnclamped(_startValue, _endValue, processValue));
        }

        public void UpdateStartValue(object startValue)
        {
            _startValue = (Color)startValue;
        }

        public void UpdateEndValue(object endValue)
        {
            _endValue = (Color)endValue;
        }
    }
}
