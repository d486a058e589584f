// Stand-in for the Universal Render Pipeline and SRP core: the pipeline asset read from Assets/Settings/UniversalRP.asset with its renderer data and features, and volume profiles; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
        private const string PipelinePath = "Assets/Settings/UniversalRP.asset";

        private static RenderPipelineAsset _pipeline;

        static GraphicsSettings() => EngineLoop.OnReset += () => _pipeline = null;

        /// <summary>The project's pipeline asset (null when the project has none); the settings hold it, so unloading unused assets keeps it.</summary>
        public static RenderPipelineAsset currentRenderPipeline =>
            _pipeline ??= (RenderPipelineAsset)AssetFiles.Load(PipelinePath, typeof(RenderPipelineAsset));
    }

    public abstract class RenderPipelineAsset : ScriptableObject
    {
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.Find(c => c is T) as T;
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    /// <summary>A float kept between its bounds.</summary>
    public class ClampedFloatParameter
    {
        private float _value;

        public ClampedFloatParameter(float value, float min, float max)
        {
            this.min = min;
            this.max = max;
            this.value = value;
        }

        public float min;
        public float max;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, min, max);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        [SerializeField] private ScriptableRendererData[] m_RendererDataList = new ScriptableRendererData[0];
    }

    public abstract class ScriptableRendererData : ScriptableObject
    {
        [SerializeField] private List<ScriptableRendererFeature> m_RendererFeatures = new List<ScriptableRendererFeature>();

        public List<ScriptableRendererFeature> rendererFeatures => m_RendererFeatures;
    }

    public class UniversalRendererData : ScriptableRendererData
    {
    }

    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField] private bool m_Active = true;

        public bool isActive => m_Active;

        public void SetActive(bool active) => m_Active = active;
    }

    public sealed class ChromaticAberration : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }
}
