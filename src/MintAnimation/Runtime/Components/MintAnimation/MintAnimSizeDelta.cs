/*
 * Component holding a serialized MintPlayerSizeDelta. That player's Init fails unless the object's
 * transform is a RectTransform, and no RequireComponent enforces this.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/SizeDelta")]
    public class MintAnimSizeDelta : MintAnimBase
    {
        public MintPlayerSizeDelta MintPlayer = new MintPlayerSizeDelta();

        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
