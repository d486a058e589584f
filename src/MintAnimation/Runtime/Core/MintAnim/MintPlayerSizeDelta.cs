/*
 * Animates a RectTransform's sizeDelta. Init fails with a logged error when the target is not a
 * RectTransform, and otherwise keeps the cast. Values are held as Vector3: reading sizeDelta gives
 * a z of 0, and writing passes only x and y through Unity's implicit Vector3-to-Vector2
 * conversion.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerSizeDelta : MintPlayerBase
    {
        public Vector3 StartValue ;
        public Vector3 EndValue ;



        private RectTransform _rectTransform;

        public override bool Init(Transform transform)
        {
            _rectTransform = transform as RectTransform;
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
            StartValue = _rectTransform.sizeDelta;
        }

        private void OnUpdate(Vector3 obj)
        {
            _rectTransform.sizeDelta = obj;
        }
    }
}
