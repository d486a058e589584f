// Stand-in for Cinemachine 2: virtual cameras with priority and noise, impulse sources whose impulses the manager keeps until Clear; no camera is moved.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        [SerializeField] private int m_Priority = 10;

        public int Priority
        {
            get => m_Priority;
            set => m_Priority = value;
        }

        /// <summary>
        /// This looks on the camera's own object; Cinemachine 2 keeps these components on a hidden
        /// pipeline child of the camera and finds them there.
        /// </summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase => gameObject.AddComponent<T>();
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class NoiseSettings : ScriptableObject
    {
    }

    [System.Serializable]
    public class CinemachineImpulseDefinition
    {
        public enum ImpulseTypes
        {
            Uniform
        }

        public enum ImpulseShapes
        {
            Bump
        }

        public float m_ImpulseDuration = 0.2f;
        public ImpulseTypes m_ImpulseType = ImpulseTypes.Uniform;
        public ImpulseShapes m_ImpulseShape = ImpulseShapes.Bump;
        public CinemachineImpulseManager.ImpulseEvent.DissipationMode m_DissipationMode;
        public CinemachineImpulseManager.EnvelopeDefinition m_TimeEnvelope;
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();
        public Vector3 m_DefaultVelocity = Vector3.down;

        public void GenerateImpulse(float force) => GenerateImpulse(m_DefaultVelocity * force);

        /// <summary>Starts an impulse event with this source's definition.</summary>
        public void GenerateImpulse(Vector3 velocity)
        {
            var d = m_ImpulseDefinition;
            CinemachineImpulseManager.Instance.AddImpulseEvent(new CinemachineImpulseManager.ImpulseEvent
            {
                m_StartTime = Time.time,
                m_Velocity = velocity,
                m_DissipationMode = d.m_DissipationMode,
                m_Envelope = d.m_TimeEnvelope
            });
        }
    }

    public class CinemachineImpulseManager
    {
        private static CinemachineImpulseManager _instance;
        private readonly List<ImpulseEvent> _events = new List<ImpulseEvent>();

        public static CinemachineImpulseManager Instance => _instance ??= new CinemachineImpulseManager();

        [System.Serializable]
        public struct EnvelopeDefinition
        {
            public float m_AttackTime;
            public float m_SustainTime;
            public float m_DecayTime;
        }

        public class ImpulseEvent
        {
            public enum DissipationMode
            {
                SoftDecay,
                ExponentialDecay
            }

            public float m_StartTime;
            public Vector3 m_Velocity;
            public EnvelopeDefinition m_Envelope;
            public DissipationMode m_DissipationMode;
        }

        /// <summary>
        /// Events are only stored here until Clear, never evaluated or expired; Cinemachine's
        /// manager drops expired events and feeds listeners that shake cameras.
        /// </summary>
        public void AddImpulseEvent(ImpulseEvent e) => _events.Add(e);

        public void Clear() => _events.Clear();
    }
}
