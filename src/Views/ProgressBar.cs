/*
 * Shows progress on a Filled Image by setting its fillAmount to the value clamped to 0..1, so 1.7
 * fills it and -0.2 empties it; Init starts it empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Views
{
    /// <summary>
    /// 不规则进度条：按进度填充一张异形图（Filled 图片）
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private Image fill;

        public void Init()
        {
            SetProgress(0);
        }

        /// <summary>
        /// 0~1 的进度
        /// </summary>
        public void SetProgress(float progress)
        {
            fill.fillAmount = Mathf.Clamp01(progress);
        }
    }
}
