/*
 * Component that requires a CanvasGroup, which MintPlayerGraphicAlpha's Init looks up, and returns
 * its serialized player from MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/GraphicAlpha")]
    [RequireComponent(typeof(UnityEngine.CanvasGroup))]
    public class MintAnimGraphicAlpha : MintAnimBase
    {
        public MintPlayerGraphicAlpha MintPlayer = new MintPlayerGraphicAlpha();
        

        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
