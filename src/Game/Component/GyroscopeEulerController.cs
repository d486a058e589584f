using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 陀螺仪角度控制器
    /// </summary>
    public class GyroscopeEulerController : MonoBehaviour
    {
        [SerializeField] Vector3 _minGravity;
        [SerializeField] Vector3 _maxGravity;
        [SerializeField] float _offset;

        Vector3 _curGravity;
        Vector3 _baseRotation;
        Vector3 _baseGravity;
        private void OnEnable()
        {
            // Registering first switches the sensor on. The pose and gravity at enable become the
            // neutral point, and tilt is measured from them after each re-enable.
            GyroscopeMgr.Instance.AddUpdater(DoUpdate);
            _baseRotation = transform.localEulerAngles;
            _baseGravity = GyroscopeMgr.Instance.Gyroscope.gravity;
        }

        private void DoUpdate(Vector3 gravity)
        {
            Vector3 temp = gravity - _baseGravity;
            // A 0.25 slerp per update smooths the tilt; gravity y drives the x rotation and
            // negated x drives the y rotation.
            _curGravity = Vector3.Slerp(_curGravity, (temp * _offset).Clamp(_minGravity,_maxGravity), .25f);
            transform.localEulerAngles = _baseRotation +
                new Vector3(_curGravity.y, -_curGravity.x, 0);
        }

        private void OnDisable()
        {
             GyroscopeMgr.Instance.RemoveUpdater(DoUpdate); 
        }
    }
}
