/*
 * Animates a transform's rotation between two quaternions, local or world depending on IsLocal.
 * SetMixData builds them from the step's StartV4 and EndV4. Channel wraps them in a rotation
 * channel that feeds OnUpdate. OnAutoStartValue reads the current rotation as the start.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerRotation : MintPlayerBase
    {
        public Quaternion StartValue;
        public Quaternion EndValue;

        protected override void SetMixData(MintPlayerMix playerMix)
        {
            // Components are copied in x, y, z, w order. For example, StartV4 (0, 0, 0, 1) gives
            // the identity rotation.
            StartValue = new Quaternion(playerMix.StartV4.x, playerMix.StartV4.y, playerMix.StartV4.z, playerMix.StartV4.w);
            EndValue = new Quaternion(playerMix.EndV4.x, playerMix.EndV4.y, playerMix.EndV4.z, playerMix.EndV4.w);
        }

        protected override IMintChannel Channel()
        {
            return new MintChannelRotation(OnUpdate, StartValue, EndValue);
        }

        public override void OnAutoStartValue()
        {
            if (IsLocal)
            {
                StartValue = _transform.localRotation;
                return;
            }
            StartValue = _transform.rotation;
        }

        private void OnUpdate(Quaternion obj)
        {
            if (IsLocal)
            {
                _transform.localRotation = obj;
                return;
            }
            _transform.rotation = obj;
        }
    }
}
