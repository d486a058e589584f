/*
 * A MonoBehaviour singleton that ties together game-wide services. It registers the system script,
 * runs the autosave timer, sets the current day's timestamp from a network time loader, and
 * handles vibration, the ad mask, ad completion, quitting and the store rating tip. InitSystemTime
 * must finish before CurrentTime means anything; its callback fires only after the account data
 * have received the current time and the offline span. StartAutoSave and EndAutoSave add and
 * remove the same Always updater, which every 30 seconds saves the account system data and records
 * the offline history time.
 */
using System.AchieveSystem;
using System.OfflineSystem;
using System.ScriptListener;
using System.StateSystem;
using IcecreamView;

using Framework.Asset;
using Framework.Audio;
using Framework.FSMLite;
using Framework.Save;
using Framework.Timer;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;

using Game;

using Script.Core.Utils.Extend;

using TMPro;

using UnityEngine;

using Views;

namespace System
{
    public class GameManager : MgrMonoBase<GameManager>
    {
        /// <summary>
        /// 系统脚本
        /// </summary>
        SystemScript _script;

        /// <summary>
        /// 运行时的资源路径
        /// </summary>
        public string AssetPath { get; private set; }

        /// <summary>
        /// Timestamp from ToTimeStamp13 for the start of the current day, set by InitSystemTime.
        /// </summary>
        public long CurrentTime { get; private set; }

        /// <summary>
        /// Set back to false by Inited.
        /// </summary>
        public bool HasCheckOffline = false;

        protected override void InitMgr()
        {
            _script = new SystemScript();
        }

        #region SaveData

        private const int AutoSaveUnit = 30;
        /// <summary>
        /// Collects Time.deltaTime between saves and is reset to 0 after each save, so anything
        /// past 30 seconds is dropped, for example 30.02 becomes 0.
        /// </summary>
        private float curTimeUnit = 0;

        public void StartAutoSave()
        {
            GameUpdateMgr.Instance.AddUpdater(UpdateLogic, GameUpdateMgr.UpdaterType.Always);
        }

        public void EndAutoSave()
        {
            GameUpdateMgr.Instance.RemoveUpdater(UpdateLogic, GameUpdateMgr.UpdaterType.Always);
        }

        void UpdateLogic()
        {
            curTimeUnit += Time.deltaTime;
            // Time.deltaTime is scaled by Time.timeScale, so with a time scale of 0 the autosave
            // never fires.
            if (curTimeUnit >= AutoSaveUnit)
            {
                curTimeUnit = 0;
                Account.Instance.Save(Framework.Save.SaveData.AccountSystemData);
                OfflineMgr.Instance.UpdateHistoryTime();
            }
        }

        #endregion

        /// <summary>
        /// 注册脚本
        /// </summary>
        public void ScriptRegist() => _script.Active();

        #region InitLogic
        public void Inited()
        {
            HasCheckOffline = false;
        }

        /// <summary>
        /// 震动反馈（0.1.2）（小.中.大）
        /// </summary>
        /// <param name="vibratorScale">震动强度 大于0</param>
        public void Vibrator(VibratorScale vibratorScale)
        {
            float shakeValue = Account.Instance.AccountSystemData.ShakeValue;

            // For example, scale 2 with ShakeValue 0.5 gives 80 * 0.5 = 40 for the time and 2 * 20
            // = 40 for the amplitude; scale 0 gives 0 for both.
            int time = 40 * ((int)vibratorScale);
            int amplitude = ((int)vibratorScale);
            VibratorImp.Instance.Vibrator_Normal(time * shakeValue, amplitude * 20);
        }
        #endregion

        /// <summary>
        /// 显示广告遮罩，防止玩家在播放广告时会在广告后打断广告
        /// </summary>
        /// <param name="isOpen"></param>
        public void OnAdMask(bool isOpen)
        {
            if (isOpen)
                UIManager.Instance.OpenView("MaskPanel", true);
            else
            {
                UIManager.Instance.CloseView("MaskPanel");
            }
        }
        /// <summary>
        /// 退出游戏
        /// </summary>
        public void ExitGame()
        {
            // Inside namespace System, StateSystem would resolve to System.StateSystem, so
            // global:: is needed to reach the top-level GameStateManager.
            global::StateSystem.GameStateManager.Instance.OpenState(StateSystem.GameState.GameExit);
        }

        /// <summary>
        /// 初始化网络时间
        /// </summary>
        public void InitSystemTime(Action callback)
        {
            OfflineTimeLoader offlineTimeLoader = new OfflineTimeLoader();
            offlineTimeLoader.LoadTime((curTime) =>
            {
                // A loader result of 0 falls back to the local DateTime.Now, and either way the
                // value is then cut back to midnight, so 15:30 becomes 00:00 of the same day.
                CurrentTime = curTime == 0 ? DateTime.Now.ToTimeStamp13() : curTime;
                DateTime date = CurrentTime.GetDateTime13();
                CurrentTime = new DateTime(date.Year, date.Month, date.Day).ToTimeStamp13();
                //开始记录离线开始时间
                OfflineMgr.Instance.InitStartTime(null, curTime);

                // This must run after InitStartTime, because UpdateOfflineTime reads the offline
                // span that InitStartTime prepares, and the callback fires only after that.
                UpdateOfflineTime();
                callback?.Invoke();
            }, true);
        }

        /// <summary>
        /// 分离离线时间，传递时间上下文
        /// </summary>
        private void UpdateOfflineTime()
        {
            TimeSpan offlineTime = OfflineMgr.Instance.OfflineTimeSpan;
            Account.Instance.AccountSystemData.UpdateCurrentTime(CurrentTime);
            Account.Instance.AccountGameData.UpdateCurrentTime(CurrentTime);
            // Both account data sets receive the day-aligned time before the offline span is
            // applied.
            Account.Instance.OfflineControl(offlineTime);
        }

        /// <summary>
        /// 全局广告播放完成
        /// </summary>
        /// <param name="isComplete"></param>
        public void OnGlobalVideoAdComplete(bool isComplete)
        {
            if (isComplete)
            {
                // Only a completed ad plays the sound and adds one to the WatchAd achievement.
                AudioManager.Instance.PlaySoundEffect(SeAudio.AD_Complete);
                AchievementMgr.Instance.Push(AchievementCode.WatchAd, 1);
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
        }

        #region TapTap相关功能
        /// <summary>
        /// 打开游戏评分界面
        /// </summary>
        public void OpenAppShop()
        {
            // Confirming the tip opens the TapTap link from GameGlobalConfig, and cancelling does
            // nothing.
            UIManager.Instance.OpenTip("评价反馈", "你的评价是我们前进的最大动力，无论赞美还是诚恳的建议，亦或者一个点赞！", () => LaunchAppUtils.ToTapTapTargetApp(GameGlobalConfig.Instance.TapAppUrl), () => { });
        }
        #endregion

        private void UpdateText<T>(T component, string info)
        {
            // The check compares exact types, so a subclass of TextMeshProUGUI or any other type
            // leaves the text unchanged.
            if (typeof(T) != typeof(TextMeshProUGUI)) return;
            (component as TextMeshProUGUI).text = info;
        }

        #region 主页
        public bool StartGame()
        {
            return true;
        }
        #endregion

        #region 主页红点
        public void RefreshMainPageData()
        {

        }
        #endregion

    }
}
