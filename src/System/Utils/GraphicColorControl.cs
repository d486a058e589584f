/*
 * Tints a main Graphic and a list of target graphics. The base color is either the main graphic's
 * color as captured on first use or a custom color. SetColor either multiplies the given color by
 * that base or replaces it outright, and each target gets the given color, multiplied by the
 * target's own custom color when it has one. SetDefaultColor puts the main graphic and every
 * target back to the base color, and ColorTarget is the serializable entry for one target.
 */
namespace System.Utils
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 颜色变化Color控制器
    /// </summary>
    public class GraphicColorControl : MonoBehaviour
    {
        [SerializeField]
        private Graphic _graphic;

        public Graphic Graphic { get { return _graphic; } set { _graphic = value; } }

        [SerializeField]
        private bool _isCustomColor;
        public bool IsCustomColor { get { return _isCustomColor; } set { _isCustomColor = value; } }

        /// <summary>
        /// When true, SetColor multiplies the given color by the base color; when false, it uses
        /// the given color as is.
        /// </summary>
        [SerializeField]
        private bool _isOverlyColor = true;
        

        [SerializeField]
        private Color _customColor;
        public Color CustomColor { get { return _customColor; } set { _customColor = value; } }

        [SerializeField]
        private List<ColorTarget> _targets;

        /// <summary>
        /// Captured once, on the first access to DefaultColor, so later changes to the graphic's
        /// color do not update it.
        /// </summary>
        private Color _defaultColor;

        private bool _isInit = false;
        private Color DefaultColor
        {
            get
            {
                if (!_isInit)
                {
                    if (_graphic == null)
                    {
                        // Falls back to a Graphic on the same GameObject when none was assigned.
                        _graphic = GetComponent<Graphic>();
                    }
                    _isInit = true;
                    _defaultColor = _graphic.color;
                }
                return _isCustomColor ? _customColor : _defaultColor;
            }
        }


        public void SetDefaultColor()
        {
            Color mainColor = DefaultColor;
            _graphic.color = mainColor;
            if (_targets?.Count > 0)
            {
                foreach (var target in _targets)
                {
                    if (target._graphic != null)
                    {
                        target._graphic.color = mainColor;
                    }
                }
            }
        }

        public void SetColor(Color qualityColor)
        {
            Color mainColor = DefaultColor;
            Color mainTargetColor = qualityColor;
            // Colors multiply per channel, so a base of (1,0.5,1,1) times (0.5,1,1,1) gives
            // (0.5,0.5,1,1).
            _graphic.color = _isOverlyColor ? mainColor *mainTargetColor : mainTargetColor;
            if (_targets?.Count > 0)
            {
                foreach (var target in _targets)
                {
                    if (target._graphic != null)
                    {
                        // Targets ignore the main base color and _isOverlyColor, and only their
                        // own custom color is combined with the given one.
                        target._graphic.color = target._isCustomColor ? mainTargetColor * target._customColor : mainTargetColor;
                    }
                }
            }
        }
        
    }

    [Serializable]
    public class ColorTarget
    {
        [SerializeField]
        public Graphic _graphic;
        [SerializeField]
        public bool _isCustomColor;
        [SerializeField]
        public Color _customColor = Color.white;

    }
}
