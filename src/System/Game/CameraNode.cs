/*
 * Chooser entry that wraps a Cinemachine virtual camera. Becoming selected raises its priority
 * from 10 to 20, which makes Cinemachine prefer it over lower-priority cameras. Shaking drives the
 * amplitude gain of a Perlin noise component through a chain of three timers.
 */
using Cinemachine;
using Framework.Timer;
using UnityEngine;

namespace System.Game
{
    [RequireComponent(typeof(CinemachineVirtualCamera))]
    public class CameraNode : ChooseEntity
    {
        public CameraType CameraType;

        private CinemachineVirtualCamera _virtualCamera;
        private CinemachineBasicMultiChannelPerlin _basicMultiChannelPerlin;
        private TimeHandler _timeHandler;

        public CinemachineVirtualCamera VirtualCamera => _virtualCamera;

        protected override void OnInit()
        {
            _virtualCamera = GetComponent<CinemachineVirtualCamera>();
            // Reuses an existing noise component or adds one, then applies the Shake profile from
            // Resources and starts at zero amplitude.
            _basicMultiChannelPerlin = _virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            if (_basicMultiChannelPerlin == null)
            {
                _basicMultiChannelPerlin = _virtualCamera.AddCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            }

            _basicMultiChannelPerlin.m_NoiseProfile = UnityEngine.Resources.Load<NoiseSettings>("Config/Shake");
            _basicMultiChannelPerlin.m_FrequencyGain = 0.85f;
            UpdateShake(0);
        }

        protected override void OnChangeState(bool isOn)
        {
            _virtualCamera.Priority = isOn ? 20 : 10;
            base.OnChangeState(isOn);
        }

        /// <summary>
        /// Kills the running stage so that a new shake replaces the old one. During fade-in the
        /// gain is scale times the timer's f; during the hold stage it stays at scale, since that
        /// timer has no update callback; during fade-out it is (1 - f) times scale, then 0. Each
        /// stage is created in the previous stage's completion callback and stored in _timeHandler,
        /// so Kill stops whichever stage is current. Example: scale 2 with f 0.25 gives 0.5 during
        /// fade-in and 1.5 during fade-out.
        /// </summary>
        public void SetShake(float inTime = 0, float time = 0, float outTime = 0, float scale = 0)
        {
            _timeHandler?.Kill();
            _timeHandler = GameUpdateMgr.Instance.CreateTimer(inTime, () =>
            {
                UpdateShake(scale);
                _timeHandler = GameUpdateMgr.Instance.CreateTimer(time, () =>
                {
                    _timeHandler = GameUpdateMgr.Instance.CreateTimer(outTime, () => { UpdateShake(0); },
                        (f) => { UpdateShake((1 - f) * scale); });
                }, null);
            }, (f) => { UpdateShake(scale * f); });
        }

        private void UpdateShake(float scale)
        {
            _basicMultiChannelPerlin.m_AmplitudeGain = scale;
        }
    }
}
