/*
 * Animates a transform's Euler angles between two Vector3 values, as local or world angles
 * depending on IsLocal. SetMixData copies StartV3 and EndV3 from a step. Channel builds a Vector3
 * channel that passes each interpolated value to OnUpdate. OnAutoStartValue takes the current
 * angles as the start.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerEuler : MintPlayerBase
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

        private void OnUpdate(Vector3 obj)
        {
            if (IsLocal)
            {
                _transform.localEulerAngles = obj;
                return;
            }
            _transform.eulerAngles = obj;
        }

        public override void OnAutoStartValue()
        {
            if (IsLocal)
            {
                StartValue = _transform.localEulerAngles;
                return;
            }
            StartValue = _transform.eulerAngles;
        }
    }
}
