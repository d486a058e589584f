/*
 * Placeholder step that changes nothing. Its float channel runs from 0 to 1 into an empty
 * OnUpdate, so running it touches no object.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerNone : MintPlayerBase
    {
        protected override void SetMixData(MintPlayerMix playerMix)
        {
        }

        protected override IMintChannel Channel()
        {
            return new MintChannelFloat(OnUpdate, 0 , 1);
        }

        public override void OnAutoStartValue()
        {
        }

        private void OnUpdate(float obj)
        {
        }
    }
}
