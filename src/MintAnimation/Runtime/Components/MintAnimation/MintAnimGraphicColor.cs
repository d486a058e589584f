/*
 * Component holding a serialized MintPlayerGraphicColor. It adds no RequireComponent, so that
 * player's Init logs an error when the object has no Graphic.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/GraphicColor")]
    public class MintAnimGraphicColor : MintAnimBase
    {
        public MintPlayerGraphicColor MintPlayer = new MintPlayerGraphicColor();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
