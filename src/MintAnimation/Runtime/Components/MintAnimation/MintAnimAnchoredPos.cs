/*
 * Unity component for RectTransform objects that holds a serialized MintPlayerAnchoredPos and
 * returns that same instance from MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/AnchoredPos")]
    [RequireComponent(typeof(UnityEngine.RectTransform))]
    public class MintAnimAnchoredPos : MintAnimBase
    {
        public MintPlayerAnchoredPos MintPlayer = new MintPlayerAnchoredPos();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
