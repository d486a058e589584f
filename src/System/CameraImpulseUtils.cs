/*
 * Shakes the main camera through two Cinemachine impulse sources, the children named ImpulsLegacy
 * and ImpulsNormal under the main camera, which are looked up once when the manager is created.
 * The normal source takes a direction, type and shape on each call, while the legacy source gets a
 * fresh time envelope on each call, with soft decay for a uniform shake and exponential decay for
 * an explosion. Each method overwrites the shared settings of its source before generating, so the
 * settings from the last call stay on that source.
 */
using Cinemachine;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace System
{
    /// <summary>
    /// 相机震动工具
    /// </summary>
    public class CameraImpulseUtils : MgrBase<CameraImpulseUtils>
    {
        /// <summary>
        /// 震动的源
        /// </summary>
        private CinemachineImpulseSource _cineMachineLegacyImpulseSource;

        /// <summary>
        /// 震动的源
        /// </summary>
        private CinemachineImpulseSource _cineMachineNormalImpulseSource;
        protected override void OnCreateMgr()
        {
            var mainCamera = CameraGroup.Instance.GetCamera(Framework.Utils.CameraType.Main);
            // Both children must exist and carry an impulse source, or Find or GetComponent yields
            // null and the chained call fails.
            _cineMachineLegacyImpulseSource = mainCamera.transform.Find("ImpulsLegacy").GetComponent<CinemachineImpulseSource>();
            _cineMachineNormalImpulseSource = mainCamera.transform.Find("ImpulsNormal").GetComponent<CinemachineImpulseSource>();
        }
        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="vector"></param>
        public void SetDefaultImpulseVector(Vector3 vector)
        {
            // Only the normal source's default velocity changes; the legacy source keeps its own.
            _cineMachineNormalImpulseSource.m_DefaultVelocity = vector;
        }
        /// <summary>
        /// 采样震动
        /// </summary>
        /// <param name="time"></param>
        /// <param name="vector"></param>
        /// <param name="scale"></param>
        public void SampleImpulseCamera(float time, Vector3 vector, float scale, CinemachineImpulseDefinition.ImpulseTypes impulseTypes, CinemachineImpulseDefinition.ImpulseShapes impulseShapes)
        {
            _cineMachineNormalImpulseSource.m_ImpulseDefinition.m_ImpulseDuration = time;
            _cineMachineNormalImpulseSource.m_ImpulseDefinition.m_ImpulseType = impulseTypes;
            _cineMachineNormalImpulseSource.m_ImpulseDefinition.m_ImpulseShape = impulseShapes;
            // The direction is normalized, so only scale sets the strength: vector (3,4,0) with
            // scale 2 gives (1.2,1.6,0), and a zero vector gives no shake.
            _cineMachineNormalImpulseSource.GenerateImpulse(vector.normalized * scale);
        }

        public void UniformImpulseCamera(float time, float scale = 1, float inTime = 0, float outTime = 0)
        {
            // A non-positive time or a zero scale clears every active impulse in the Cinemachine
            // impulse manager, which stops all shakes, not only this source's.
            if(time <= 0 || scale == 0)
            {
                CinemachineImpulseManager.Instance.Clear();
                return;
            }
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_ImpulseDuration = time;
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_DissipationMode = CinemachineImpulseManager.ImpulseEvent.DissipationMode.SoftDecay;
            // Sustain lasts the whole time, with attack and decay added around it, so time 1,
            // inTime 0.2 and outTime 0.3 give an envelope of 1.5 seconds.
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_TimeEnvelope = new CinemachineImpulseManager.EnvelopeDefinition()
            {
                m_AttackTime = inTime,
                m_DecayTime = outTime,
                m_SustainTime = time,
            };
            // The float overload scales the legacy source's own default velocity.
            _cineMachineLegacyImpulseSource.GenerateImpulse(scale);
        }

        public void ExplosionImpulseCamera(float time, float scale = 1, float inTime = 0, float outTime = 0)
        {
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_ImpulseDuration = time;
            // Exponential decay here gives the sharper falloff of an explosion, compared with the
            // soft decay above.
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_DissipationMode = CinemachineImpulseManager.ImpulseEvent.DissipationMode.ExponentialDecay;
            _cineMachineLegacyImpulseSource.m_ImpulseDefinition.m_TimeEnvelope = new CinemachineImpulseManager.EnvelopeDefinition()
            {
                m_AttackTime = inTime,
                m_DecayTime = outTime,
                m_SustainTime = time,
            };
            _cineMachineLegacyImpulseSource.GenerateImpulse(scale);
        }
    }
}
