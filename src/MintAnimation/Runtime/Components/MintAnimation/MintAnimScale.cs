/*
 * Component that holds a serialized MintPlayerScale and returns that same instance from
 * MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/Scale")]
    public class MintAnimScale : MintAnimBase
    {
        public MintPlayerScale MintPlayer = new MintPlayerScale();

        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
