/*
 * Plays the transition between cultivation stages and advances the saved cultivation data partway
 * through. OnOpenView is a single async chain. The root flies from StartPos to EndPos, then a
 * radial fill and a scale push run together, and the Gaizi1 and Gaizi2 animations play with a
 * shake. After that the plant data moves to its next stage and is saved. Finally the Gaizi
 * animations replay, the root flies back to StartPos and the panel closes itself. Each step is
 * timed by fixed, uncancelled delays.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework.Save;
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using Game.Component;
using IcecreamView;
using MintAnimation.Core;
using MintAnimation.Runtime.Components.MintAnimation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Views
{
    public class CultivateLoadingPanel : IC_AbstractModule
    {
        [Header("核心组件")]
        [SerializeField] private RectTransform movableRoot; // 【关键】我们将在这个目标对象上执行所有动画
        [SerializeField] private TMP_Text TipText;


        [SerializeField] private Image Progress;


        [SerializeField] private MintAnimBase Gaizi1;
        [SerializeField] private MintAnimBase Gaizi2;
        [SerializeField] private Button CloseBtn;
        [SerializeField] private RectTransform StartPos;
        [SerializeField] private RectTransform EndPos;
        [SerializeField] private ObjectShake Shake;


        /// <summary>
        /// PlayExitAnimation triples their trailSpeed at each exit, so repeated openings compound
        /// it: 1 becomes 3, then 9.
        /// </summary>
        [SerializeField] private Tentacle2D xian1;
        [SerializeField] private Tentacle2D xian2;
        
        
        [Header("--- 动画参数 ---")]
        [Header("1. Z轴旋转进入 (Z-Spin Enter)")]
        [Tooltip("动画时长")]
        [SerializeField] private float enterDuration = 0.8f;

        [Header("2. 推近放大 (Scale-Push)")]
        [SerializeField] private float pushDuration = 1.5f;

        [Tooltip("推近效果的目标缩放值 (例如 1.2 表示放大20%)")]
        [SerializeField] private float pushScale = 1.2f;


        [Header("3. 退出动画 (Exit Animation)")]
        [SerializeField] private float exitDuration = 0.5f;
        
        [Header("4. 其他")]
        [SerializeField] private float progressDuration = 2f;

        public override void OnInitView()
        {
            // The close button is hidden at init, and no other code in this class shows it again.
            if (CloseBtn!=null)
            {
                CloseBtn.gameObject.SetActive(false);
            }
        }

        public override async void OnOpenView(IC_ViewData parameters)
        {
            UpdateText();
            Progress.fillAmount = 0;
            // Resets the scale, because the previous opening left the root scaled up to pushScale.
            movableRoot.localScale = Vector3.one;
            // --- 第一阶段: 进入动画 ---
            var option1 = Gaizi1.MintAnimation().TweenOptions;
            var option2 = Gaizi2.MintAnimation().TweenOptions;
            option1.IsFlip = true;
            option2.IsFlip = true;
            Gaizi1.StartAnim();
            Gaizi2.StartAnim();
            
            await PlayEnterAnimation();
           // The fill runs alongside the scale push; Forget drops its task, so the chain does not
           // wait for it.
           AnimateCircularProgress(Progress,progressDuration).Forget();
            
            await movableRoot.DOScale(pushScale, pushDuration)
                .SetEase(Ease.InOutSine)
                .AsyncWaitForCompletion();

            // Pads the wait so the total time is at least progressDuration, which lets the fill
            // finish before the Gaizi animations replay.
            if (progressDuration>pushDuration)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(progressDuration - pushDuration),
                    cancellationToken: CancellationToken.None);
            }
            
            
            option1.IsFlip = false;
            option2.IsFlip = false;
            option1.Duration = 0.2f;
            option2.Duration = 0.2f;
            option1.EaseType = MintEaseMethod.OutCubic;
            option2.EaseType = MintEaseMethod.OutCubic;
            Gaizi1.StartAnim();
            Gaizi2.StartAnim();
            
            // Waits the 0.2 s just set as the animation duration, then shakes for that same
            // length.
            await UniTask.Delay(TimeSpan.FromSeconds(option1.Duration),
                cancellationToken: CancellationToken.None);
            
            Shake.RefreshStartPos();
            Shake.Shake(option1.Duration);
            
            // The data changes happen only after the animations: the event, next stage, plant
            // generation, skin processing and news. The save comes last, so every change is
            // persisted in one write.
            SingletonBase<IC_UIEventManager,EventManager>.Instance.SendEvent((int)EUIEvent.CultivationDone, 1);
            Account.Instance.AccountGameData.CultivateData.NextStage();
            Account.Instance.AccountGameData.CultivateData.GeneratePlantByMaturity();
            Account.Instance.AccountGameData.CultivateData.PlantSkinDataProcess();
            NewsEventSystem.NewsEventSystem.Instance.CreateNews( 1);
            Account.Instance.Save();
            
            // --- 第三阶段: 退出动画 ---
            option1.IsFlip = true;
            option2.IsFlip = true;
            Gaizi1.StartAnim();
            Gaizi2.StartAnim();
            
            // Waits 0.2 s for the Gaizi animations, then holds for a further fixed second before
            // the fly-out.
            await UniTask.Delay(TimeSpan.FromSeconds(option1.Duration),
                cancellationToken: CancellationToken.None);
            
            await UniTask.Delay(TimeSpan.FromSeconds(1),
                cancellationToken: CancellationToken.None);
            
            await PlayExitAnimation();
            
            // The panel closes itself by name once the exit flight has had its time.
            UIManager.Instance.CloseView(nameof(CultivateLoadingPanel));
        }

        public override void OnCloseView()
        {
            // --- 清理动画 ---
            // 确保在视图隐藏时，所有Tween都被安全地停止和销毁
            if (movableRoot != null)
            {
                // DOKill affects only tweens on movableRoot, which here is the scale push.
                movableRoot.DOKill();
            }
        }
        
        private async UniTask PlayEnterAnimation()
        {
            // The returned coroutine is ignored; the flight is treated as finished after a delay
            // equal to its duration.
            EnterAnimation(StartPos, EndPos, enterDuration);
            
            await UniTask.Delay(TimeSpan.FromSeconds(enterDuration),
                cancellationToken: CancellationToken.None);
        }
        
        private async UniTask PlayExitAnimation()
        {
            // Reuses the same flight with the anchors swapped, so the root returns from EndPos to
            // StartPos.
            EnterAnimation(EndPos, StartPos, exitDuration);
            xian1.trailSpeed *= 3;
            xian2.trailSpeed *= 3;
            
            await UniTask.Delay(TimeSpan.FromSeconds(exitDuration),
                cancellationToken: CancellationToken.None);
        }
        
        private void UpdateText()
        {
            TipText.text = $"培养中...";
        }
        
        /// <summary>
        /// 异步方法：让圆形进度条的 Fill Amount 从 0 填充到 1。
        /// </summary>
        /// <param name="circularProgress">要动画的 Image 组件 (类型应为 Filled, 样式为 Radial)</param>
        /// <param name="duration">动画总时长</param>
        private async UniTask AnimateCircularProgress(Image circularProgress, float duration)
        {
            // A missing image completes the task at once, so the caller's chain carries on without
            // a fill.
            if (circularProgress == null)
            {
                return;
            }
            
            // 1. 确保初始值为 0
            circularProgress.fillAmount = 0f;

            // 2. 使用 DoFill 在 1 的位置结束
            await circularProgress.DOFillAmount(1f, duration)
                .SetEase(Ease.InSine)
                .AsyncWaitForCompletion();
        }


        /// <summary>
        /// Flies the root between two anchors over the given duration (enterDuration, or
        /// exitDuration for the exit, which reuses it with the ends swapped).
        /// </summary>
        Coroutine EnterAnimation(RectTransform StartPos, RectTransform EndPos, float duration)
        {
            // Only the 2D anchored position and the world rotation of each anchor are passed to
            // the flight.
            var startPosData = (anchoredPosition: StartPos.anchoredPosition, eulerAngle: StartPos.eulerAngles);
            var endPosData = (anchoredPosition: EndPos.anchoredPosition, eulerAngle: EndPos.eulerAngles);
            return  MatrixAnimator.FlyWithMatrix(movableRoot, startPosData, endPosData, duration, this);
        }
    }
}
