using System.Collections;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 飞行动画：在给定时间内把 RectTransform 从一处（锚点位置 + 欧拉角）平滑移到另一处
    /// </summary>
    public static class MatrixAnimator
    {
        public static Coroutine FlyWithMatrix(RectTransform target, (Vector2 anchoredPosition, Vector3 eulerAngle) from,
            (Vector2 anchoredPosition, Vector3 eulerAngle) to, float duration, MonoBehaviour host)
        {
            return host.StartCoroutine(Fly(target, from, to, duration));
        }

        private static IEnumerator Fly(RectTransform target, (Vector2 anchoredPosition, Vector3 eulerAngle) from,
            (Vector2 anchoredPosition, Vector3 eulerAngle) to, float duration)
        {
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                Place(target, from, to, Mathf.SmoothStep(0, 1, time / duration));
                yield return null;
            }
            Place(target, from, to, 1);
        }

        private static void Place(RectTransform target, (Vector2 anchoredPosition, Vector3 eulerAngle) from,
            (Vector2 anchoredPosition, Vector3 eulerAngle) to, float t)
        {
            target.anchoredPosition = Vector2.Lerp(from.anchoredPosition, to.anchoredPosition, t);
            target.localEulerAngles = Vector3.Lerp(from.eulerAngle, to.eulerAngle, t);
        }
    }
}
