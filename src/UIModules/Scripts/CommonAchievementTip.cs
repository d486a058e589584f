/*
 * Shows completed achievements as pop-up tips, one at a time, from the manager's
 * CurAchievementCompletes queue. CheckShow dequeues a row, fills the tip and plays "Show". After
 * 0.35 s it sets _curTime to half of WaitTime if more items are waiting, or to the full WaitTime
 * if not. Update counts _curTime down, and at zero OnShowEnd plays "Hide". After another 0.2 s it
 * clears _curRow and either shows the next item or closes the view. _curRow is non-null while a
 * tip is on screen.
 */
using Framework.Utils.SingletonTemplate;
using Framework.Timer;
using IcecreamView;
using UnityEngine;
using UnityEngine.UI;
using Views;

namespace UIModules.Scripts
{
    public class CommonAchievementTip : IC_AbstractModule
    {
        public Animator TipAnimator;
        public Text Tip;
        public Text Name;

        public Color NormalColor;
        public Color HideColor;

        //让显示时间不短于 waitTime
        [SerializeField] private float WaitTime = 2; 
        
        private TimeHandler _timeHandler;
        [SerializeField] private float _curTime;
        /// <summary>
        /// Non-null while a tip is shown; opening the view again checks it so that a second tip
        /// does not start over the first.
        /// </summary>
        private Game.RofAchievementRow _curRow;
        
        public override void OnOpenView(IC_ViewData parameters)
        {
            // 检测到的成就，如果列表大于 0 而且 aniMatch 都显示完了 就要显示了
            if (MgrBase<System.AchieveSystem.AchievementMgr>.Instance.CurAchievementCompletes.Count > 0)
            {
                
                // 已经有一个再显示中了
                if (_curRow != null)
                {
                    // 暂定为显示了一半的时候
                    _curTime = Mathf.Min(_curTime, WaitTime * 0.5f);
                    // The new item stays queued and is picked up when the current tip ends. With
                    // WaitTime 2, the remaining time is capped at 1 s. During the first 0.35 s,
                    // _curTime is still 0, so the cap has no effect then, and the timer sets the
                    // time afterwards.
                    return;
                }
            
                CheckShow();
            }
        }

        private void CheckShow()
        {
            Framework.Audio.AudioManager.Instance.PlaySound("achievement");

            // Assumes the queue is non-empty; both callers check Count before calling.
            _curRow = MgrBase<System.AchieveSystem.AchievementMgr>.Instance.CurAchievementCompletes.Dequeue();
            
            
            // Any State other than 0 is labelled as a hidden achievement.
            Tip.text = _curRow.State == 0 ? "普通成就" : "隐藏成就";
            Name.text = _curRow.Name;
            Name.color = _curRow.State == 0 ? NormalColor : HideColor;                
            TipAnimator.Play("Show");

            // _curTime stays 0 until this fires, so Update does not count down during the 0.35 s
            // show animation. With WaitTime 2, the tip stays for 1 s when more items are queued
            // and for 2 s otherwise.
            _timeHandler = GameUpdateMgr.Instance.CreateTimer(0.35f, () =>
            {
                if (MgrBase<System.AchieveSystem.AchievementMgr>.Instance.CurAchievementCompletes.Count > 0)
                {
                    // 当有下一条的时候
                    _curTime = WaitTime * 0.5f;
                }
                else
                {
                    _curTime = WaitTime;
                }
            });
            
        }

        private void Update()
        {
            if (_curTime > 0)
            {
                _curTime -= Time.deltaTime;
                // Clamped to 0 so that Update stops counting and OnShowEnd runs only once per tip.
                if (_curTime <= 0)
                {
                    _curTime = 0;
                    OnShowEnd();
                }
            }
        }

        private void OnShowEnd()
        {
            TipAnimator.Play("Hide");

            // Kills the show timer in case it has not fired yet, so it cannot reset _curTime after
            // the tip starts hiding.
            _timeHandler?.Kill();
            _timeHandler = GameUpdateMgr.Instance.CreateTimer(0.2f, () =>
            {
                // Cleared only after the 0.2 s hide animation, so an open call during the hide
                // still counts as "one already showing".
                _curRow = null;
                if (MgrBase<System.AchieveSystem.AchievementMgr>.Instance.CurAchievementCompletes.Count > 0)
                {
                    CheckShow();
                }
                else
                {
                    ViewConnector.CloseView();
                }
            });
            
        }
    }
}
