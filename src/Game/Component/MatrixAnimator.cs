/*
 * Coroutine tween that eases a RectTransform's anchoredPosition3D and its world rotation from one
 * pose to another with OutCubic. FlyWithMatrix runs it on the host behaviour, so destroying or
 * deactivating the host stops the flight midway.
 */
using System.Collections;
using MintAnimation.Core;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 矩阵飞行：在两个位姿（锚点位置 + 欧拉角）之间缓动插值位置与旋转
    /// </summary>
    public static class MatrixAnimator
    {
        /// <summary>
        /// 在 host 上用 duration 秒把 target 从 from 飞到 to（先快后慢）
        /// </summary>
        public static Coroutine FlyWithMatrix(RectTransform target, (Vector3 anchoredPosition, Vector3 eulerAngle) from,
            (Vector3 anchoredPosition, Vector3 eulerAngle) to, float duration, MonoBehaviour host)
        {
            return host.StartCoroutine(Fly(target, from, to, duration));
        }

        private static IEnumerator Fly(RectTransform target, (Vector3 anchoredPosition, Vector3 eulerAngle) from,
            (Vector3 anchoredPosition, Vector3 eulerAngle) to, float duration)
        {
            Quaternion fromRot = Quaternion.Euler(from.eulerAngle), toRot = Quaternion.Euler(to.eulerAngle);
            // time starts at 0, so the first frame writes the start pose.
            for (float time = 0; ; time += Time.deltaTime)
            {
                // A zero or negative duration jumps to the end pose on the first frame.
                float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
                float eased = MintEaseAction.GetEaseAction(MintEaseMethod.OutCubic, t);
                target.anchoredPosition3D = Vector3.Lerp(from.anchoredPosition, to.anchoredPosition, eased);
                // Rotation is set in world space, while position is set in anchored space.
                target.rotation = Quaternion.Slerp(fromRot, toRot, eased);
                // The loop ends right after writing t = 1, so the last frame lands exactly on the
                // target pose.
                if (t >= 1) yield break;
                yield return null;
            }
        }
    }
}
