/*
 * Component that holds a serialized MintPlayerRotation and returns that same instance from
 * MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/Rotation")]
    public class MintAnimRotation : MintAnimBase
    {
        public MintPlayerRotation MintPlayer = new MintPlayerRotation();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
