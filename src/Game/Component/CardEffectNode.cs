/*
 * Shows or hides one particle effect on a card according to an animation state and a card quality.
 * HasUIParticle decides whether the target is the UIParticle or the plain ParticleSystem, and
 * EffectObject picks the GameObject to toggle from the same flag. CheckNode acts only when the
 * passed state equals the configured State: it can tint the effect from QualityColors, then turns
 * the effect on and restarts playback when the quality passes the check. Otherwise IsCloseActive
 * decides whether the effect is switched off. ResetNode hides the effect without touching
 * playback.
 */
using System.RandomPool;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Component
{
    [System.Serializable]
    public class CardEffectNode : MonoBehaviour
    {
        [SerializeField] 
        private bool HasUIParticle;
        [SerializeField]
        private ParticleSystem Effect;
        [SerializeField] 
        private UIParticle UiEffect;
        
        [SerializeField]
        private EffectAnimState State;
        [SerializeField]
        private CardQuality Quality;
        [SerializeField]
        private bool IsSoleQuality;
        [SerializeField]
        private bool IsCloseActive;
        [SerializeField]
        private bool OverlyColor;
        /// <summary>
        /// Indexed by the integer value of the quality passed to CheckNode, so when OverlyColor is
        /// set it needs an entry for each quality value in use.
        /// </summary>
        [SerializeField]
        private Color[] QualityColors;

        private GameObject EffectObject
        {
            get
            {
                if (!HasUIParticle)
                {
                    return Effect.gameObject;
                }
                return UiEffect.gameObject;
            }
        }

        public enum EffectAnimState
        {
            Close, StartShow, Opened
        }


        public void CheckNode(EffectAnimState state, CardQuality quality)
        {
            if (state == State)
            {
                if (OverlyColor)
                {
                    if (HasUIParticle)
                    {
                        UiEffect.color = QualityColors[(int)quality];
                    }
                    else
                    {
                        var main = Effect.main;
                        main.startColor = new ParticleSystem.MinMaxGradient(QualityColors[(int)quality]);
                    }
                }
                // Threshold mode accepts any quality whose enum value is at or above Quality, and
                // sole mode (next check) accepts only an exact match. A matching state with a
                // failing quality falls through to the IsCloseActive branch, just as a different
                // state does.
                if (!IsSoleQuality && quality >= Quality)
                {
                    SetActive(true);
                    return;
                }
                if (IsSoleQuality && quality == Quality)
                {
                    SetActive(true);
                    return;
                }
            }
            if (IsCloseActive)
            {
                SetActive(false);
            }
        }

        private void SetActive(bool isActive)
        {
            if (isActive)
            {
                EffectObject.gameObject.SetActive(true);
                // Stop before Play restarts the effect from its beginning even when it was already
                // running.
                if (HasUIParticle)
                {
                    UiEffect.Stop();
                    UiEffect.Play();
                }
                else
                {
                    Effect.Stop();
                    // Simulating to time 0 with restart rewinds the particle system, which leaves
                    // it paused, so Play starts it again.
                    Effect.Simulate(0, false, true);
                    Effect.Play();
                }
            }
            else
            {
                EffectObject.gameObject.SetActive(false);
            }
        }

        public void ResetNode()
        {
            GameObject effect = EffectObject;
            if (effect.activeSelf)
            {
                effect.SetActive(false);
            }
        }
    }
}
