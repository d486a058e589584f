/*
 * Jitters the local position around a stored rest position. The amplitude is _strength × scale and
 * fades linearly to zero over the duration, and the object snaps back to rest when time runs out.
 * ShakeFor only resets the countdown, so a new call restarts the shake.
 */
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 物体抖动：围绕记录的静止位置随机偏移，幅度随时间衰减，结束时回到静止位置
    /// </summary>
    public class ObjectShake : MonoBehaviour
    {
        [SerializeField] private float _strength = 10f;

        private Vector3 _startPos;
        private float _duration;
        private float _time;
        private float _scale = 1f;

        private void Awake()
        {
            RefreshStartPos();
        }

        /// <summary>
        /// 以当前位置作为静止位置
        /// </summary>
        public void RefreshStartPos()
        {
            // Call this again if the object moves while idle; otherwise the next shake ends by
            // snapping it back to the old rest position.
            _startPos = transform.localPosition;
        }

        public void Shake(float duration)
        {
            ShakeFor(duration, 1f);
        }

        /// <summary>
        /// 以 scale 倍幅度抖动 duration 秒
        /// </summary>
        public void ShakeFor(float duration, float scale)
        {
            // A duration of 0 or less does nothing, because Update returns before it divides by
            // _duration.
            _duration = _time = duration;
            _scale = scale;
        }

        private void Update()
        {
            if (_time <= 0) return;
            _time -= Time.deltaTime;
            // The offset lies in the XY plane; for example, strength 10, scale 1 and duration 0.5
            // with 0.25 s left give a radius of up to 5.
            Vector3 offset = _time > 0 ? (Vector3)(Random.insideUnitCircle * (_strength * _scale * _time / _duration)) : Vector3.zero;
            transform.localPosition = _startPos + offset;
        }
    }
}
