/*
 * Component that requires a Renderer, which MintPlayerRendererColor's Init looks up, and returns
 * its serialized player from MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/RendererColor")]
    [RequireComponent(typeof(UnityEngine.Renderer))]
    public class MintAnimRendererColor : MintAnimBase
    {
        public MintPlayerRendererColor MintPlayer = new MintPlayerRendererColor();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
