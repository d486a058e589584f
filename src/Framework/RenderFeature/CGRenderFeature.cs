/*
 * URP renderer feature carrying the serialized settings of an old-film effect: an enable flag and
 * a global intensity.
 */
using System;
using UnityEngine.Rendering.Universal;

namespace Framework.RenderFeature
{
    /// <summary>
    /// 老电影效果的渲染特性，持有其设置
    /// </summary>
    public class CGRenderFeature : ScriptableRendererFeature
    {
        /// <summary>
        /// Serializable so that Unity stores and shows the nested settings.
        /// </summary>
        [Serializable]
        public class OldFilmSettings
        {
            public bool enable;

            /// <summary>
            /// 效果强度 0~1
            /// </summary>
            public float globalIntensity;
        }

        public OldFilmSettings settings = new OldFilmSettings();
    }
}
