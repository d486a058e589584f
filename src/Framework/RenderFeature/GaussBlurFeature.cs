/*
 * URP renderer feature carrying the serialized settings of a blur and grayscale effect: two
 * switches and a blur progress.
 */
using System;
using UnityEngine.Rendering.Universal;

namespace Framework.RenderFeature
{
    /// <summary>
    /// 高斯模糊与灰度的渲染特性，持有其设置
    /// </summary>
    public class GaussBlurFeature : ScriptableRendererFeature
    {
        /// <summary>
        /// Serializable so that Unity stores and shows the nested settings.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public bool isGray;
            public bool isBlur;

            /// <summary>
            /// 模糊程度 0~1
            /// </summary>
            public float blurProgress;
        }

        public Setting setting = new Setting();
    }
}
