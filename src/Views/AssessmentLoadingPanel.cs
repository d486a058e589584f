/*
 * Fills a progress bar from 0 to 1 over a fixed 2.5 seconds when the panel opens, then shows a tip
 * whose callback opens the evaluation-pending view and closes this one. A single coroutine started
 * in OnOpenView drives the whole sequence, and OnCloseView stops it, so closing early means the
 * tip never appears.
 */
using System.Collections;
using Framework.UI;
using IcecreamView;
using TMPro;
using UnityEngine;

namespace Views
{
    public class AssessmentLoadingPanel : IC_AbstractModule
    {
        [Header("不规则进度条")]
        [SerializeField] private ProgressBar progressBar;

        [Header("显示进度的文本")]
        [SerializeField] private TextMeshProUGUI progressText;

        /// <summary>
        /// Seconds the fill takes; progress is elapsed time divided by this, so at 1.25 s the bar
        /// shows 0.5.
        /// </summary>
        private const float LOADING_DURATION = 2.5f;

        public override void OnOpenView(IC_ViewData parameters)
        {
            // 启动进度条的填充协程
            progressBar.Init();
            StartCoroutine(LoadProgressCoroutine());
        }

        private IEnumerator LoadProgressCoroutine()
        {
            float elapsedTime = 0f;

            while (elapsedTime < LOADING_DURATION)
            {
                elapsedTime += Time.deltaTime;
                // The clamp keeps the last frame from overshooting, since elapsed time can pass
                // 2.5 s by up to one frame's delta.
                float progress = Mathf.Clamp01(elapsedTime / LOADING_DURATION);

                // 调用 ProgressBar 组件的方法来更新视觉效果
                progressBar.SetProgress(progress);

                if (progressText != null)
                {
                    progressText.text = $"飞船即将抵达评定中心";
                }

                // Yielding null resumes on the next frame, so the bar advances once per rendered
                // frame.
                yield return null;
            }

            // 确保进度条精确地显示100%
            progressBar.SetProgress(1f);

            // The next view opens inside the tip's callback, before this panel closes.
            UIManagerExtend.OpenTip(UIManager.Instance,"植物已经安全的到达评定中心，评定大会即将开始。让我们来看看评委们都怎样评价我们研究的植物喵~", () =>
            {
                UIManager.Instance.OpenView("EvaluationPendingPanel");
                ViewConnector.CloseView();
            });
        }

        public override void OnCloseView()
        {
            StopAllCoroutines();
        }
    }
}
