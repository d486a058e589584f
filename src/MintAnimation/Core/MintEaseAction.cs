/*
 * Maps a progress t from 0 to 1 to the value of the chosen ease curve. The tween applies that
 * value to its channel. The power curves share the In, Out and InOut helpers, and the bounce
 * curves are all built from OutBounce. Back, elastic and spring curves go outside 0 to 1 between
 * the ends. That is why the channels interpolate unclamped.
 */
using UnityEngine;

namespace MintAnimation.Core
{
    /// <summary>
    /// 缓动函数：把 0 到 1 的进度映射到曲线值，两端为 0 和 1
    /// </summary>
    public static class MintEaseAction
    {
        /// <summary>
        /// Back sets how far the back curves overshoot. BackInOut scales it by 1.525 for the
        /// two-sided curve.
        /// </summary>
        private const float Back = 1.70158f;
        private const float BackInOut = Back * 1.525f;
        /// <summary>
        /// Angular factors of the elastic sines. Elastic gives one oscillation every 0.3 of
        /// progress, and ElasticInOut one every 0.225.
        /// </summary>
        private const float Elastic = 2 * Mathf.PI / 3;
        private const float ElasticInOut = 2 * Mathf.PI / 4.5f;

        public static float GetEaseAction(MintEaseMethod method, float t)
        {
            switch (method)
            {
                case MintEaseMethod.Spring:
                    // A damped sine added to t. Pow(1 - t, 2.2) fades the wiggle, and the last
                    // factor falls from 2.2 at t = 0 to 1 at t = 1, so t = 0 gives 0 and t = 1
                    // gives 1.
                    return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
                case MintEaseMethod.InBack:
                    // Dips below 0 before rising. At t = 0.5 it gives 2.70158 × 0.125 − 1.70158 ×
                    // 0.25 ≈ −0.088.
                    return (Back + 1) * t * t * t - Back * t * t;
                case MintEaseMethod.OutBack:
                    // The mirror of InBack, so it overshoots above 1. At t = 0.5 it gives about
                    // 1.088.
                    return 1 + (Back + 1) * Mathf.Pow(t - 1, 3) + Back * Mathf.Pow(t - 1, 2);
                case MintEaseMethod.InOutBack:
                    // Both halves give 0.5 at t = 0.5, so the curve is continuous where they meet.
                    return t < 0.5f
                        ? Mathf.Pow(2 * t, 2) * ((BackInOut + 1) * 2 * t - BackInOut) / 2
                        : (Mathf.Pow(2 * t - 2, 2) * ((BackInOut + 1) * (2 * t - 2) + BackInOut) + 2) / 2;
                case MintEaseMethod.InQuad:
                    return In(t, 2);
                case MintEaseMethod.OutQuad:
                    return Out(t, 2);
                case MintEaseMethod.InOutQuad:
                    return InOut(t, 2);
                case MintEaseMethod.InCubic:
                    return In(t, 3);
                case MintEaseMethod.OutCubic:
                    return Out(t, 3);
                case MintEaseMethod.InOutCubic:
                    return InOut(t, 3);
                case MintEaseMethod.InQuart:
                    return In(t, 4);
                case MintEaseMethod.OutQuart:
                    return Out(t, 4);
                case MintEaseMethod.InOutQuart:
                    return InOut(t, 4);
                case MintEaseMethod.InQuint:
                    return In(t, 5);
                case MintEaseMethod.OutQuint:
                    return Out(t, 5);
                case MintEaseMethod.InOutQuint:
                    return InOut(t, 5);
                case MintEaseMethod.InSine:
                    return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case MintEaseMethod.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2);
                case MintEaseMethod.InOutSine:
                    return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case MintEaseMethod.InExpo:
                    // Without the guard, t = 0 would give Pow(2, −10) ≈ 0.001 instead of 0.
                    // OutExpo pins t ≥ 1 to 1 for the same reason.
                    return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case MintEaseMethod.OutExpo:
                    return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case MintEaseMethod.InOutExpo:
                    // Clamp01 returns exactly 0 or 1 at the ends, including for t outside 0 to 1.
                    if (t <= 0 || t >= 1) return Mathf.Clamp01(t);
                    return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case MintEaseMethod.InCirc:
                    // A quarter circle. At t = 0.5 it gives 1 − √0.75 ≈ 0.134.
                    return 1 - Mathf.Sqrt(1 - t * t);
                case MintEaseMethod.OutCirc:
                    return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case MintEaseMethod.InOutCirc:
                    return t < 0.5f
                        ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2
                        : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
                case MintEaseMethod.InBounce:
                    // Mirrors OutBounce in both time and value, so the bounces come at the start.
                    return 1 - OutBounce(1 - t);
                case MintEaseMethod.OutBounce:
                    return OutBounce(t);
                case MintEaseMethod.InOutBounce:
                    // Squeezes each half into half the time and half the value range. At t = 0.25
                    // it gives (1 − OutBounce(0.5)) / 2 ≈ (1 − 0.766) / 2 ≈ 0.117.
                    return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
                case MintEaseMethod.InElastic:
                    if (t <= 0 || t >= 1) return Mathf.Clamp01(t);
                    return -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((10 * t - 10.75f) * Elastic);
                case MintEaseMethod.OutElastic:
                    if (t <= 0 || t >= 1) return Mathf.Clamp01(t);
                    return Mathf.Pow(2, -10 * t) * Mathf.Sin((10 * t - 0.75f) * Elastic) + 1;
                case MintEaseMethod.InOutElastic:
                    if (t <= 0 || t >= 1) return Mathf.Clamp01(t);
                    return t < 0.5f
                        ? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * ElasticInOut)) / 2
                        : Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * ElasticInOut) / 2 + 1;
                default:
                    // Linear is not listed, so it lands here and returns t unchanged.
                    return t;
            }
        }

        private static float In(float t, float power)
        {
            return Mathf.Pow(t, power);
        }

        private static float Out(float t, float power)
        {
            return 1 - Mathf.Pow(1 - t, power);
        }

        private static float InOut(float t, float power)
        {
            // Pow(2, power − 1) scales the first half so it reaches 0.5 at t = 0.5. For power 2
            // and t = 0.25 it gives 2 × 0.0625 = 0.125.
            return t < 0.5f ? Mathf.Pow(2, power - 1) * Mathf.Pow(t, power) : 1 - Mathf.Pow(-2 * t + 2, power) / 2;
        }

        /// <summary>
        /// Four parabola pieces with n = d × d. The first piece reaches 1 at t = 1/d. At t = 1 the
        /// last piece gives 7.5625 × 0.04545² + 0.984375 = 1.
        /// </summary>
        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1 / d) return n * t * t;
            // Each later piece dips only to 0.75, 0.9375 and then 0.984375 before returning to 1,
            // so the bounces shrink.
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
