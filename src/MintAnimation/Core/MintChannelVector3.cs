/*
 * Receives eased progress from a tween and passes the vector between the start and end values to a
 * callback. The update methods cast boxed values, so a non-Vector3 argument throws
 * InvalidCastException.
 */
using System;
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// Vector3 通道：按进度在起止值之间插值（不限制在 0 到 1，回弹类缓动可以越界）
    /// </summary>
    public class MintChannelVector3 : IMintChannel
    {
        private readonly Action<Vector3> _onUpdate;
        private Vector3 _startValue;
        private Vector3 _endValue;

        public MintChannelVector3(Action<Vector3> onUpdate, Vector3 startValue, Vector3 endValue)
        {
            _onUpdate = onUpdate;
            _startValue = startValue;
            _endValue = endValue;
        }

        public void OnProcessUpdate(float processValue)
        {
            // From (0,0,0) to (10,0,0), progress -0.1 gives (-1,0,0).
            _onUpdate(Vector3.LerpUnclamped(_startValue, _endValue, processValue));
        }

        public void UpdateStartValue(object startValue)
        {
            _startValue = (Vector3)startValue;
        }

        public void UpdateEndValue(object endValue)
        {
            _endValue = (Vector3)endValue;
        }
    }
}
