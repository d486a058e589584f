/*
 * Manages full-screen camera effects by reading the active URP asset's renderer list through
 * reflection, taking entry 0 as the game renderer and entry 1 as the UI renderer. Blur and gray go
 * through the GaussBlurFeature on the game renderer, the old-film look goes through the
 * CGRenderFeature on the UI renderer, and chromatic aberration is passed on to a VolumeEffectUtils
 * found in the scene. Two nested animators, BlurAnim and OldFilmAnim, interpolate a feature
 * setting over time with GameUpdateMgr timers and run a callback when they finish. ClearAllEffect
 * resets blur, gray and old film together.
 */
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Game;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Unity.Mathematics;
using Framework.Timer;
using System.Reflection;
using Framework.RenderFeature;

namespace System
{
    /// <summary>
    /// 相机特效工具
    /// </summary>
    public class CameraEffectUtils : MgrBase<CameraEffectUtils>
    {

        /// <summary>
        /// 游戏渲染设置
        /// </summary>
        private UniversalRendererData _gameRendererData;
        /// <summary>
        /// UI渲染设置
        /// </summary>
        private UniversalRendererData _uiRendererData;
        /// <summary>
        /// 游戏模糊动画
        /// </summary>
        private BlurAnim _gameBlurAnim;
        /// <summary>
        /// 老电影效果动画
        /// </summary>
        private OldFilmAnim _globalOldFilmAnim;

        private VolumeEffectUtils _volumeEffectUtils;

        /// <summary>
        /// The object is found with FindObjectOfType on first access and cached; while none exists
        /// the result is null and the search runs again on the next access.
        /// </summary>
        public VolumeEffectUtils VolumeEffectUtils
        {
            get
            {
                if (_volumeEffectUtils == null)
                {
                    _volumeEffectUtils = GameObject.FindObjectOfType<VolumeEffectUtils>();
                }
                return _volumeEffectUtils;
            }
        }


        protected override void OnCreateMgr()
        {
            // The current pipeline must be a URP asset with at least two renderers, or the cast or
            // the indexing fails.
            var sRendererData = GetRenderData((UniversalRenderPipelineAsset)GraphicsSettings.currentRenderPipeline);
            _gameRendererData = (UniversalRendererData)sRendererData[0];
            _uiRendererData = (UniversalRendererData)sRendererData[1];

            _gameBlurAnim = new BlurAnim();
            _globalOldFilmAnim = new OldFilmAnim();
        }

        public static ScriptableRendererData[] GetRenderData(UniversalRenderPipelineAsset asset)
        {
            // m_RendererDataList is a private field of the URP asset, so it is read by reflection;
            // if the field is not found, null is returned.
            FieldInfo fieldInfo = asset.GetType().GetField("m_RendererDataList", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fieldInfo == null)
            {
                return null;
            }
            return (ScriptableRendererData[])fieldInfo.GetValue(asset);
        }

        /// <summary>
        /// 设置游戏灰度
        /// </summary>
        /// <param name="isGray"></param>
        public void SetGameGray(bool isGray)
        {
            // Setting stays null until the first blur animation has played.
            if (_gameBlurAnim?.Setting != null)
            {
                _gameBlurAnim.Setting.isGray = isGray;
            }

            // The feature is matched by name, and the loop stops at the first match even if that
            // object is not a GaussBlurFeature.
            foreach (var rendererFeature in _gameRendererData.rendererFeatures)
            {
                if (rendererFeature.name.Equals("GaussBlurFeature"))
                {
                    if (rendererFeature is GaussBlurFeature feature)
                    {
                        feature.setting.isGray = isGray;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 设置游戏摄像机虚化
        /// </summary>
        public void SetGameCamBlur(float target, float time, Action callback,BlurEffectType blurEffectType = BlurEffectType.Blur | BlurEffectType.Gray)
        {
            foreach (var rendererFeature in _gameRendererData.rendererFeatures)
            {
                if (rendererFeature.name.Equals("GaussBlurFeature"))
                {
                    if (rendererFeature is GaussBlurFeature feature)
                    {
                        // The flags are set before the animation starts, so the chosen blur and
                        // gray state holds for the whole run.
                        feature.setting.isGray = blurEffectType.HasFlag(BlurEffectType.Gray);
                        feature.setting.isBlur = blurEffectType.HasFlag(BlurEffectType.Blur);
                        // The lambda wraps callback, so a null callback is simply skipped.
                        _gameBlurAnim.PlayAnim(()=> { callback?.Invoke(); }, feature, target, time);
                    }
                    break;     
                }
            }
        }

        /// <summary>
        /// 设置色差效果
        /// </summary>
        /// <param name="intensity"></param>
        /// <param name="time"></param>
        public void SetAberration(float intensity, float time)
        {
            // Without a VolumeEffectUtils in the scene, the request is silently dropped.
            if (VolumeEffectUtils != null)
            {
                VolumeEffectUtils.SetAberration(intensity , time);
            }
        }

        public void SetOldFilmEffect(float intensity)
        {
            foreach (var rendererFeature in _uiRendererData.rendererFeatures)
            {
                // Unlike the animated variant, this matches the first CGRenderFeature by type
                // rather than by name.
                if (rendererFeature is CGRenderFeature feature)
                {
                    // Intensities at or below 0.01 switch the feature off, and the stored value is
                    // clamped to 0..1, so 1.5 becomes 1, and -0.2 becomes 0 and is disabled.
                    feature.settings.enable = intensity > 0.01f;
                    feature.settings.globalIntensity = Mathf.Clamp01(intensity);
                    break;
                }
            }
        }

        /// <summary>
        /// Animates from the feature's current globalIntensity to targetIntensity over duration.
        /// </summary>
        public void SetOldFilmIntensityAnim(float targetIntensity, float duration, Action callback = null)
        {
            foreach (var rendererFeature in _uiRendererData.rendererFeatures)
            {
                if (rendererFeature.name.Equals("CGRenderFeature"))
                {
                    if (rendererFeature is CGRenderFeature feature)
                    {
                        _globalOldFilmAnim.PlayAnim(() => { callback?.Invoke(); }, feature, targetIntensity, duration);
                    }
                    break;
                }
            }
        }

        public void ClearAllEffect()
        {
            //重置模糊与灰度
            SetGameCamBlur(0, 0, null,BlurEffectType.Blur | BlurEffectType.Gray);

            // Gray must be cleared again here, because the call above passed the Gray flag and so
            // turned isGray on.
            SetGameGray(false);

            SetOldFilmEffect(0);
        }
        /// <summary>
        /// 老电影动画
        /// </summary>
        private class OldFilmAnim
        {
            /// <summary>
            /// The start and target intensities are captured per run, so OnProgress interpolates
            /// between them.
            /// </summary>
            private float _startValue;
            private float _targetValue;

            private TimeHandler _timeHandler;
            private CGRenderFeature _feature;
            private CGRenderFeature.OldFilmSettings _setting;
            private Action _action;

            public CGRenderFeature.OldFilmSettings Setting => _setting;

            public void PlayAnim(Action callback,CGRenderFeature feature, float target, float time)
            {
                // A running animation is dropped, so its completion cannot cut the new one short.
                _timeHandler?.Kill();
                _feature = feature;
                _setting = feature.settings;
                // Starting from the current intensity lets a new run continue smoothly from
                // wherever the previous one stopped.
                _startValue = _setting.globalIntensity;
                _targetValue = target;
                _action = callback;
                // The feature is switched on before any progress is applied, so the first frames
                // are visible.
                _feature.SetActive(true);
                // A zero or negative time skips the timer and jumps straight to the target through
                // OnComplete.
                if (time <= 0)
                {
                    OnComplete();
                    return;
                }
                _timeHandler = GameUpdateMgr.Instance.CreateTimer(time, OnComplete, OnProgress);
                _timeHandler.Pause(false);
            }

            private void OnProgress(float progress)
            {
                // For example, start 0, target 1 and progress 0.25 give intensity 0.25, which is
                // enabled because it is above 0.01.
                float value = Mathf.Lerp(_startValue, _targetValue, progress);
                _setting.enable = value > 0.01f;
                _setting.globalIntensity = value;
            }

            private void OnComplete()
            {
                // Completion goes through SetOldFilmEffect on the manager, so the final value is
                // clamped and enabled by the same 0.01 threshold.
                MgrBase<CameraEffectUtils>.Instance.SetOldFilmEffect(_targetValue);
                _timeHandler?.Kill();
                _action?.Invoke();
            }
        }
        /// <summary>
        /// 模糊动画
        /// </summary>
        private class BlurAnim
        {
            private float _startValue;
            private float _targetValue;

            private TimeHandler _timeHandler;
            private GaussBlurFeature _feature;
            private GaussBlurFeature.Setting _setting;
            private Action _action;

            public GaussBlurFeature.Setting Setting => _setting;

            public void PlayAnim(Action callback,GaussBlurFeature feature, float target, float time)
            {
                // A running animation is dropped, so its completion cannot cut the new one short.
                _timeHandler?.Kill();
                _feature = feature;
                _setting = feature.setting;
                // Blur also resumes from the current blurProgress rather than restarting at 0.
                _startValue = _setting.blurProgress;
                _targetValue = target;
                _action = callback;
                _feature.SetActive(true);
                // A zero or negative time applies the target at once through OnComplete, with no
                // timer.
                if (time <= 0)
                {
                    OnComplete();
                    return;
                }
                _timeHandler = GameUpdateMgr.Instance.CreateTimer(time, OnComplete, OnProgress);
            }

            public void Stop()
            {
                // After stopping, the feature stays active only while blurProgress is above 0, so
                // blurring back to 0 switches it off.
                _timeHandler?.Kill();
                _action = null;
                _feature.SetActive((_setting.blurProgress > 0));
            }

            private void OnProgress(float progress)
            {
                // For example, start 0, target 1 and progress 0.5 give blurProgress 0.5.
                _setting.blurProgress = math.lerp(_startValue, _targetValue, progress);
            }

            private void OnComplete()
            {
                // The exact target is written first, so the end value does not depend on the last
                // progress tick, and the callback runs before Stop may switch the feature off.
                _setting.blurProgress = _targetValue;

                _action?.Invoke();

                Stop();
            }
        }
    }
}
