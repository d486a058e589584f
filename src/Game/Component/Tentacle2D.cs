using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 2D 触须：转场中跟随飞行物的拖尾线，trailSpeed 为拖尾流动的速度
    /// </summary>
    public class Tentacle2D : MonoBehaviour
    {
        public float trailSpeed = 1f;
    }
}
