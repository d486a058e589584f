/*
 * Adds a per-axis Vector3 clamp; for example, (5, -2, 1) clamped between (0, 0, 0) and (3, 3, 3)
 * gives (3, 0, 1).
 */
using UnityEngine;

namespace Framework.Utils.Extend
{
    public static class VectorExtend
    {
        /// <summary>
        /// 各分量分别限制在 min 与 max 之间
        /// </summary>
        public static Vector3 Clamp(this Vector3 value, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(value.x, min.x, max.x), Mathf.Clamp(value.y, min.y, max.y), Mathf.Clamp(value.z, min.z, max.z));
        }
    }
}
