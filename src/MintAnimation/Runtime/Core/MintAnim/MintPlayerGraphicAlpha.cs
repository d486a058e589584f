/*
 * Animates the alpha of the target's CanvasGroup between two floats, 0 to 1 by default. Init finds
 * the CanvasGroup, and when it is missing it logs an error against the transform and fails.
 * OnUpdate writes each interpolated value to alpha, and OnAutoStartValue reads the current alpha
 * as the start.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerGraphicAlpha : MintPlayerBase
    {
        public float StartValue;
        public float EndValue =1;
        
        private CanvasGroup _canvasGroup;
        
        protected override void SetMixData(MintPlayerMix playerMix)
        {
            StartValue = playerMix.StartF;
            EndValue = playerMix.EndF;
        }

        protected override IMintChannel Channel()
        {
            return new MintChannelFloat(OnUpdate, StartValue, EndValue);
        }

        public override bool Init(Transform transform)
        {
            _canvasGroup = transform.GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
            {
                Debug.LogError("缺少关键组件： CanvasGroup", transform);
                // Returning false makes MintPlayerMix skip hooking the tween's completion, and
                // MintAnimator's Init stops there.
                return false;
            }
            // The base Init is reached only after _canvasGroup is set, because OnAutoStartValue and
            // OnUpdate both read it.
            return base.Init(transform);
        }

        private void OnUpdate(float obj)
        {
            _canvasGroup.alpha = obj;
        }

        public override void OnAutoStartValue()
        {
            StartValue = _canvasGroup.alpha;
        }
    }
}
