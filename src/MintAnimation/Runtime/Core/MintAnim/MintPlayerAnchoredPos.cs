/*
 * Binds to a RectTransform and tweens its anchoredPosition between StartValue and EndValue through
 * a Vector3 channel. Init fails when the target is not a RectTransform. The start and end values
 * can come from the inspector, from a mix step or, for the start, from the target's current
 * position.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    /// <summary>
    /// Tweens the anchoredPosition of a RectTransform; z of the values is dropped.
    /// </summary>
    [Serializable] public class MintPlayerAnchoredPos : MintPlayerBase
    {
        public Vector3 StartValue;
        public Vector3 EndValue;

        private RectTransform _rectTransform;

        public override bool Init(Transform transform)
        {
            _rectTransform = transform as RectTransform;
            // Returning false before base.Init leaves Tween unbuilt, and the caller treats the
            // player as not ready.
            if (_rectTransform == null)
            {
                Debug.LogError("缺少关键组件： RectTransform");
                return false;
            }
            return base.Init(transform);
        }

        protected override void SetMixData(MintPlayerMix playerMix)
        {
            StartValue = playerMix.StartV3;
            EndValue = playerMix.EndV3;
        }

        protected override IMintChannel Channel()
        {
            return new MintChannelVector3(OnUpdate, StartValue, EndValue);
        }

        public override void OnAutoStartValue()
        {
            // anchoredPosition is a Vector2. The implicit conversion to Vector3 sets z to 0.
            StartValue = _rectTransform.anchoredPosition;
        }

        private void OnUpdate(Vector3 obj)
        {
            // Converting back to Vector2 drops z.
            _rectTransform.anchoredPosition = obj;
        }
    }
}
