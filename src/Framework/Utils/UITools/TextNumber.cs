/*
 * Shows a float as rounded text, optionally passed through TextAfterHandler, and animates it
 * toward a target through a GameUpdateMgr timer. Setting Number or starting a new ToNumber kills
 * the running timer first, so only one animation drives the text at a time.
 */
using System;
using Framework.Timer;
using TMPro;
using UnityEngine;

namespace Framework.Utils.UITools
{
    /// <summary>
    /// 数字文本：显示一个数，可在给定时间内滚动到目标值
    /// </summary>
    public class TextNumber : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;

        private float _number;
        private TimeHandler _timer;

        /// <summary>
        /// 显示前对数字文本的加工，如加上前缀
        /// </summary>
        public Func<string, string> TextAfterHandler;

        public float Number
        {
            get => _number;
            set
            {
                // A killed animation never calls its onComplete.
                _timer?.Kill();
                SetNumber(value);
            }
        }

        /// <summary>
        /// 在 seconds 秒内从当前值滚动到 target，结束时回调 onComplete
        /// </summary>
        public void ToNumber(float target, float seconds = 0.25f, Action onComplete = null)
        {
            _timer?.Kill();
            float from = _number;
            // from is captured now, so the lerp starts at the value shown at call time; for
            // example, going from 10 to 20, progress 0.5 shows 15.
            _timer = GameUpdateMgr.Instance.CreateTimer(seconds, onComplete, p => SetNumber(Mathf.Lerp(from, target, p)));
        }

        private void SetNumber(float value)
        {
            _number = value;
            // Math.Round uses banker's rounding by default, so 2.5 shows 2 and 3.5 shows 4.
            string text = Math.Round(value).ToString("0");
            _text.text = TextAfterHandler != null ? TextAfterHandler(text) : text;
        }
    }
}
