/*
 * Component that holds a serialized MintPlayerEuler, created along with the component, and returns
 * that same instance from MintAnimation to MintAnimBase.
 */
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;
using UnityEngine.Serialization;

namespace MintAnimation.Runtime.Components.MintAnimation
{
    [AddComponentMenu("MintAnimation/Animation/Euler")]
    public class MintAnimEuler : MintAnimBase
    {
        public MintPlayerEuler MintPlayer = new MintPlayerEuler();


        /// <inheritdoc />
        public override MintPlayerBase MintAnimation()
        {
            return MintPlayer;
        }
    }
}
