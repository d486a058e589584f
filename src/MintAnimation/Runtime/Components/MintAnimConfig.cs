/*
 * Keeps a reusable list of animation steps as a Unity asset and hands out fresh copies, so each
 * animator gets its own step objects.
 */
using System.Collections.Generic;
using MintAnimation.Runtime.Core.MintAnim;
using UnityEngine;

namespace MintAnimation.Runtime.Components
{
    [CreateAssetMenu(fileName = "MintAnimConfig", menuName = "MintAnimConfig")]
    public class MintAnimConfig:ScriptableObject
    {
        public List<MintPlayerMix> Anims;

        public List<MintPlayerMix> CreateAnims()
        {
            List<MintPlayerMix> clones = new List<MintPlayerMix>(Anims.Count);
            for (int i = 0; i < Anims.Count; i++)
            {
                // A copy has no Player until InitAnim runs on it.
                clones.Add(Anims[i].Clone());
            }
            return clones;
        }
    }
}
