/*
 * Tints a set of graphics together. SetColor multiplies the given color by each target's custom
 * color when it has one, and otherwise by the color the graphic had when first read.
 * ResetDefaultColor puts those captured colors back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace System.Utils
{
    public class MultiGraphicControl : MonoBehaviour
    {
        [SerializeField]
        public List<ColorTarget> _targets;
        private List<Color> _defaultColors;
        private bool _isInit = false;

        Color DefaultColor(int index)
        {
            // Defaults are captured once, by index, on the first call of either method. A missing
            // graphic gets white, and targets added later have no entry.
            if (_isInit == false)
            {
                _defaultColors = new List<Color>(_targets.Count);
                foreach (var target in _targets)
                {
                    if (target._graphic == null)
                    {
                        _defaultColors.Add(Color.white);
                    }
                    else
                    {
                        _defaultColors.Add(target._graphic.color);
                    }
                }
                _isInit = true;
            }
            return _defaultColors[index];
        }


        public void SetColor(Color color)
        {
            if (_targets?.Count > 0)
            {
                for (int i = 0; i < _targets.Count; i++)
                {
                    ColorTarget tg = _targets[i];
                    Color defaultColor = DefaultColor(i);
                    if (tg._graphic != null)
                    {
                        // Example: a color of (0.5, 0.5, 0.5, 1) on a default of (1, 0.5, 0.5, 1)
                        // gives (0.5, 0.25, 0.25, 1).
                        tg._graphic.color = tg._isCustomColor ? color * tg._customColor : color * defaultColor;
                    }
                }
            }
        }

        public void ResetDefaultColor()
        {
            for (int i = 0; i < _targets.Count; i++)
            {
                if (_targets[i]._graphic != null)
                {
                    _targets[i]._graphic.color = DefaultColor(i);
                }
            }
        }
    }
}
