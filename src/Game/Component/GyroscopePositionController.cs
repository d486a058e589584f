/*
 * Shifts an object's local position by how far gravity has tilted since its baseline, giving a
 * parallax effect. The gravity change is optionally inverted, then scaled, clamped per axis and
 * smoothed. The position is then eased toward the base plus that offset on each update. With
 * _isDelay, the baseline is taken only after _delayTime seconds, and updates are ignored until
 * then.
 */
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using Unity.Mathematics;

namespace Game.Component
{
    /// <summary>
    /// 陀螺仪位置控制器
    /// </summary>
    public class GyroscopePositionController : MonoBehaviour
    {
        /// <summary>
        /// This is the fraction of the remaining gap closed per update; 0.2 moves a fifth of the
        /// way each tick.
        /// </summary>
        [SerializeField, Range(0, 1)] float _offset = .2f;
        [SerializeField] Vector3 _minGravity;
        [SerializeField] Vector3 _maxGravity;
        [SerializeField] float _gravityOffset;
        [SerializeField] float _delayTime = .75f;
        [SerializeField] bool _isFlip;
        [SerializeField] bool _isDelay;

        Vector3 _curGravity;
        Vector3 _basePosition;
        Vector3 _baseGravity;
        bool _isUnlock;

        private void OnEnable()
        {
            // Registering first switches the sensor on, so the base gravity reads a live value.
            GyroscopeMgr.Instance.AddUpdater(DoUpdate);
            if(_isDelay)
            {
                _isUnlock = false;
                Invoke(nameof(RefreshBasePosition), _delayTime);
            }
            else RefreshBasePosition();
        }

        void RefreshBasePosition()
        {
            _basePosition = transform.localPosition;
            _baseGravity = GyroscopeMgr.Instance.Gyroscope.gravity;
            _isUnlock = true;
        }

        private void DoUpdate(Vector3 gravity)
        {
            if (!_isUnlock) return;
            Vector3 temp = (gravity - _baseGravity) * (_isFlip ? -1 : 1);
            // Example: a gravity change of 0.1 in x with _gravityOffset 50 gives 5; a
            // _maxGravity.x of 3 clamps that to 3, and the slerp moves part way toward it (t
            // 0.25).
            _curGravity = Vector3.Slerp(_curGravity, (temp * _gravityOffset).Clamp(_minGravity, _maxGravity), .25f);
            transform.localPosition = math.lerp(transform.localPosition, _basePosition +
                new Vector3(_curGravity.x, _curGravity.y, 0), _offset);
        }

        private void OnDisable()
        {
            GyroscopeMgr.Instance.RemoveUpdater(DoUpdate);
        }
    }
}
