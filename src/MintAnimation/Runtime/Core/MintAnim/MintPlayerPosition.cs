/*
 * Animates a transform's position between two Vector3 values, as local or world coordinates
 * depending on IsLocal. SetMixData copies StartV3 and EndV3. Channel feeds each interpolated value
 * to OnUpdate. OnAutoStartValue reads the current position in the same space as the start.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerPosition : MintPlayerBase
    {
        public Vector3 StartValue ;
        public Vector3 EndValue ;
        
        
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
            if (IsLocal)
            {
                StartValue = _transform.localPosition;
                return;
            }
            StartValue = _transform.position;
        }

        private void OnUpdate(Vector3 obj)
        {
            if (IsLocal)
            {
                _transform.localPosition = obj;
                return;
            }
            _transform.position = obj;
        }
    }
}
