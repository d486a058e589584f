/*
 * Component that holds a serialized MintPlayerPosition and returns that same instance from
 * MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/Position")]
    public class MintAnimPosition : MintAnimBase
    {
        public MintPlayerPosition  MintPlayer = new MintPlayerPosition();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
