/*
 * Animates the _Color property of the target Renderer's material. Init fails with a logged error
 * when there is no Renderer; otherwise it caches the material before the base Init runs. OnUpdate
 * sets the color through a cached property id, and OnAutoStartValue reads it back.
 */
using System;
using MintAnimation.Core;
using UnityEngine;

namespace MintAnimation.Runtime.Core.MintAnim
{
    [Serializable] public class MintPlayerRendererColor : MintPlayerBase
    {
        public Color StartValue = Color.white;
        public Color EndValue = Color.white;

        private Renderer _renderer;

        private Material _material;
        /// <summary>
        /// The id is looked up once and shared by all instances.
        /// </summary>
        private static readonly int ColorId = Shader.PropertyToID("_Color");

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
            _renderer = transform.GetComponent<Renderer>();
            if (_renderer == null)
            {
                Debug.LogError("缺少关键组件： Renderer");
                return false;
            }

            // Renderer.material gives this renderer its own material instance, so the color
            // changes do not reach other renderers that share the original material.
            _material = _renderer.material;
            return base.Init(transform);
        }

        private void OnUpdate(Color obj)
        {
            _material.SetColor(ColorId, obj);
        }

        public override void OnAutoStartValue()
        {
            StartValue = _material.GetColor(ColorId);
        }
    }
}
