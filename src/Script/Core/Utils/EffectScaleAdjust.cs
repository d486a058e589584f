/*
 * Shrinks particle effects on screens narrower than a design aspect ratio. Awake records the local
 * scale of every ParticleSystem transform under this object, including inactive ones and this
 * object itself, then runs Adjust unless auto adjust is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Script.Core.Utils
{
    public class EffectScaleAdjust : MonoBehaviour
    {
        [SerializeField] private float _designWidth = 720;
        [SerializeField] private float _designHeight = 1440;
        [SerializeField] private bool _isAutoAdjust = true;

        private List<ScaleData> _scaleDataAry;

        private void Awake()
        {
            _scaleDataAry = new List<ScaleData>();
            var particleSystems = transform.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var item in particleSystems)
            {
                _scaleDataAry.Add(new ScaleData(item.transform));
            }

            if (_isAutoAdjust)
            {
                Adjust();
            }
        }

        public void Adjust()
        {
            // Width over height: a 1080 by 2400 screen gives 0.45, against the default design
            // ratio 720 / 1440 = 0.5.
            var curScale = (float)Screen.width / Screen.height;
            var designScale = _designWidth / _designHeight;

            for (var i = 0; i < _scaleDataAry.Count; i++)
            {
                _scaleDataAry[i].Adjust(designScale, curScale);
            }
        }

        class ScaleData
        {
            private Transform _transform;
            private Vector3 _normalSize;

            public ScaleData(Transform transform)
            {
                _transform = transform;
                _normalSize = transform.localScale;
            }

            public void Adjust(float designScaleRate, float targetScaleRate)
            {
                if (targetScaleRate < designScaleRate)
                {
                    // Continuing that example, 0.45 / 0.5 gives 0.9 of the recorded size; each
                    // call starts from the size saved in the constructor, so repeated calls do not
                    // compound.
                    var scale = targetScaleRate / designScaleRate;
                    _transform.localScale = _normalSize * scale;
                    return;
                }

                // Screens at or wider than the design ratio get the recorded size back.
                _transform.localScale = _normalSize;
            }
        }
    }
}
