/*
 * Shows a value as a row of segment images, one per RateUnit of the maximum, with the leading
 * share of segments set to the active sprite and the rest to the inactive one. The images are
 * cloned from a hidden prefab and reused.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

namespace Game.OtherComponent
{
    public class HpSlider : MonoBehaviour
    {
        [SerializeField] private Image _prefab;
        [SerializeField] private Sprite _activeImg;
        [SerializeField] private Sprite _unActiveImg;
        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 100;
        public int RateUnit = 10;
        
        private float _value;
        private List<Image> _images = new List<Image>();

        public float MinValue => _minValue;

        public float MaxValue => _maxValue;

        public float Value => _value;
        public float Progress => (_value - _minValue) / (_maxValue - _minValue);

        private int SegmentCount => (int)math.ceil(_maxValue / RateUnit);

        /// <summary>
        /// Rounds up, so max 100 with RateUnit 10 gives 10 segments, and a value of 35 from a
        /// minimum of 0 lights 4 of them.
        /// </summary>
        private int ActiveSegmentCount => (int)math.ceil(Progress * SegmentCount);

        public void SetMinMax(float minValue, float maxValue, float value)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            SetValue(value);
        }

        public void SetValue(float value)
        {
            _value = RoundAndClamp(value);
            RefreshSlider();
        }

        /// <summary>
        /// Adds 0.5, clamps to the range, then truncates, so 34.5 becomes 35.
        /// </summary>
        private int RoundAndClamp(float value)
        {
            return (int)math.clamp(value + 0.5f, _minValue, _maxValue);
        }

        private void RefreshSlider()
        {
            if (_prefab.gameObject.activeSelf)
            {
                _prefab.gameObject.SetActive(false);
            }

            // Creates images only when more segments are needed; surplus images are hidden, not
            // destroyed.
            for (int i = 1; i <= math.max(_images.Count, SegmentCount); i++)
            {
                if (_images.Count < i)
                {
                    var img = Instantiate(_prefab, this.transform);
                    _images.Add(img);
                }

                var objImg = _images[i - 1];
                objImg.gameObject.SetActive(i <= SegmentCount);
                objImg.sprite = i <= ActiveSegmentCount ? _activeImg : _unActiveImg;
            }
        }
    }
}
