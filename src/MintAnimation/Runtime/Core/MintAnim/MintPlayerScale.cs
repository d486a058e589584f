/*
 * Animates the transform's localScale, from zero to one by default. Scale here is always local, so
 * IsLocal is not consulted. SetMixData copies StartV3 and EndV3, and OnAutoStartValue starts from
 * the current local scale.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerScale : MintPlayerBase
    {
        public Vector3 StartValue = Vector3.zero;
        public Vector3 EndValue = Vector3.one;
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
            StartValue = _transform.localScale;
        }

        private void OnUpdate(Vector3 obj)
        {
            _transform.localScale = obj;
        }
    }
}
