/*
 * Detects phone shakes from sideways acceleration and reports each one, plus a completed gesture
 * once ActiveCount shakes arrive close enough together. Each frame the absolute x acceleration is
 * compared with the previous frame's; a rise of at least 0.75 counts as a shake, and further
 * shakes are ignored for 0.15 s. Each shake restarts a 0.5 s window, and if it runs out first the
 * count resets.
 */
using Framework.Utils;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Component
{
    /// <summary>
    /// 加速度检索器
    /// </summary>
    public class AccelerationListener : MonoBehaviour
    {
        public UnityAction AccelerationComplete;
        public UnityAction SingleAcceleration;

        public bool isVibrator = true;
        public int ActiveCount = 1;
        float _lastAcceleration;
        const float ACCELERATION_THRESHOLD = .75f;

        int CurActiveCount;
        private float _listenerCD;
        private float _shakeCD;


        private void Update()
        {
            //监听冷却更新
            if (_listenerCD > 0)
            {
                _listenerCD -= Time.deltaTime;
                if (_listenerCD <= 0)
                {
                    ResetData();
                }
            }
            //摇一摇冷却更新
            if(_shakeCD > 0)
            {
                _shakeCD -= Time.deltaTime;
            }
            float temp = Math.Abs(Input.acceleration.x);
            // Only a frame-to-frame jump triggers, so a steady tilt never does; for example, 0.1
            // to 0.9 (a rise of 0.8) fires.
            if ( _shakeCD <= 0 && temp - _lastAcceleration >= ACCELERATION_THRESHOLD)
            {
                _shakeCD = .15f;
                Accelerating();
            }
            _lastAcceleration = temp;
        }
        
        void ResetData()
        {
            _listenerCD = 0;
            CurActiveCount = 0;
        }

        void Accelerating()
        {
            if (isVibrator)
                VibratorImp.Instance.StartVibrator(100);
            SingleAcceleration?.Invoke();
            //刷新计数，达到次数后重置
            CurActiveCount++;
            _listenerCD = .5f;
            // With ActiveCount 1, every shake completes the gesture at once.
            if (CurActiveCount >= ActiveCount)
            {
                ResetData();
                AccelerationComplete?.Invoke();
            }
        }
    }
}
