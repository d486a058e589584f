// Stand-in for Coffee.UIExtensions.UIParticle: a UI graphic that plays and stops the particle systems under it; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIParticle : MaskableGraphic
    {
        public void Play()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.Play();
        }

        public void Stop()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.Stop();
        }
    }
}
