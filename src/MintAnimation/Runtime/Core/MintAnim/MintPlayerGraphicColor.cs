/*
 * Animates the color of a UI Graphic on the target between two colors that default to white. Init
 * fails with a logged error when no Graphic is present, and sets _graphic before the base Init
 * runs. OnUpdate writes each interpolated color, and OnAutoStartValue takes the current color as
 * the start.
 */
using System;
using MintAnimation.Core;
using UnityEngine;
using UnityEngine.UI;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerGraphicColor : MintPlayerBase
    {
        public Color StartValue = Color.white;
        public Color EndValue = Color.white;
        
        private Graphic _graphic;
        
        protected override void SetMixData(MintPlayerMix playerMix)
        {
            StartValue = playerMix.StartCol;
            EndValue = playerMix.EndCol;
        }

        protected override IMintChannel Channel()
        {
            return new MintChannelColor(OnUpdate, StartValue, EndValue);
        }

        public override bool Init(Transform transform)
        {
            _graphic = transform.GetComponent<Graphic>();
            if (_graphic == null)
            {
                Debug.LogError("缺少关键组件： Graphic");
                return false;
            }
            return base.Init(transform);
        }

        private void OnUpdate(Color obj)
        {
            _graphic.color = obj;
        }

        public override void OnAutoStartValue()
        {
            StartValue = _graphic.color;
        }
    }
}
