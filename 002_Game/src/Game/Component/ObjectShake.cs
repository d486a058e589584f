using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 物体抖动：在记下的起始位置附近随机偏移一段时间，结束时回到起始位置
    /// </summary>
    public class ObjectShake : MonoBehaviour
    {
        /// <summary>抖动幅度（像素）</summary>
        public float Strength = 10f;

        private Vector3 _startPos;
        private float _timeLeft;
        private float _strength;

        /// <summary>
        /// 把当前位置记为抖动中心
        /// </summary>
        public void RefreshStartPos()
        {
            _startPos = transform.localPosition;
        }

        public void Shake(float duration)
        {
            ShakeFor(duration, 1f);
        }

        /// <summary>
        /// 以 Strength 的 scale 倍幅度抖动 duration 秒
        /// </summary>
        public void ShakeFor(float duration, float scale)
        {
            _timeLeft = duration;
            _strength = Strength * scale;
        }

        private void Update()
        {
            if (_timeLeft <= 0)
                return;
            _timeLeft -= Time.deltaTime;
            transform.localPosition = _timeLeft > 0 ? _startPos + (Vector3)(Random.insideUnitCircle * _strength) : _startPos;
        }
    }
}
