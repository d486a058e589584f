/*
 * Extends SliderBinder with a 0 to 1 Progress view over its min–max range and a timed tween that
 * writes the slider without firing its change event.
 */
using Framework.Timer;
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// 游戏进度条：SliderBinder 加上按比例设置与渐变到目标值
    /// </summary>
    public class GameSlider : SliderBinder
    {
        private TimeHandler _timer;

        /// <summary>
        /// 0~1 的进度
        /// </summary>
        public float Progress
        {
            get => Mathf.InverseLerp(MinValue, MaxValue, Value);
            // For example, with Min 0 and Max 200, Progress 0.25 sets Value to 50.
            set => Value = Mathf.Lerp(MinValue, MaxValue, value);
        }

        /// <summary>
        /// 在 seconds 秒内渐变到 target，不触发 OnValueChange（文本照常跟随）
        /// </summary>
        public void ToValue(float target, float seconds)
        {
            _timer?.Kill();
            float from = Value;
            _timer = GameUpdateMgr.Instance.CreateTimer(seconds, null, p =>
            {
                Slider.SetValueWithoutNotify(Mathf.Lerp(from, target, p));
                // Slider.value is read back after the set, so _curValue holds the value as the
                // slider clamped it.
                _curValue = Slider.value;
                SetText();
            });
        }
    }
}
