/*
 * Tests the offline return tip and the hang-up panel, where a rewarded ad raises the hang-up
 * level. The panel is opened by name on the home screen, controls are pressed through
 * OnPointerClick, and time advances with Run. The asserts check the labels, the logs and the
 * account data, and ResetGame shows which values were saved. The daily ad count starts at 10.
 */
using System.OfflineSystem;
using FJson;
using Framework.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameManager = System.GameManager;

namespace Game.Tests.Offline
{
    /// <summary>Job 11: the offline return tip, and the hang-up panel's level-up through a rewarded ad.</summary>
    public class HangUpTests : EngineTest
    {
        private const string Panel = "CanvasGroup/Canvas/OfflineAwardPanel/";

        private static AccountGameData Data => Account.Instance.AccountGameData;

        private static GameObject Find(string path) => GameObject.Find(path);

        private static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

        private static void Click(string path) => Find(path).GetComponent<Button>().OnPointerClick(null);

        /// <summary>The home screen, then the hang-up panel opened by name, its guide already done.</summary>
        internal static void OpenPanel()
        {
            StartGame();
            // Marks the panel's guide as finished, so the guide does not start when the panel
            // opens.
            Account.Instance.AccountSystemData.CompleteGuideTable.Add("HangUpGuide");
            UIManager.Instance.OpenView("OfflineAwardPanel");
            Run(1);
        }

        [Fact]
        public void TheAdRaisesTheHangUpLevel_AddsTenMinutesOnline_AndIsSaved()
        {
            OpenPanel();
            Assert.Equal(("LV：0", "今日可用：10/10"), (Text(Panel + "Bg/Level"), Text(Panel + "Bg/AdUseCount")));
            Assert.False(Find(Panel + "Bg/GetBtn").GetComponent<Button>().interactable); // under a minute online

            Click(Panel + "Bg/UpLevelBtn");
            // The daily count drops from 10 to 9 when the button is pressed, before the ad result
            // arrives.
            Assert.Equal(9, Data.CurHangUpLevelCount.Read); // spent before the ad plays
            Assert.Contains("Log: ad playing: Rewarded HangUplevel", Logs);
            Assert.True(UIManager.Instance.IsOpenedView("MaskPanel")); // the game's global ad hook
            // The ad finishes within this second, and the mask closes with it.
            Run(1.1f);
            Assert.Contains("Log: ad watched: Rewarded HangUplevel", Logs);
            Assert.False(UIManager.Instance.IsOpenedView("MaskPanel"));
            int level = Data.HangLevel;
            // The level gained is random, from 1 to 4 starting at 0.
            Assert.InRange(level, 1, 4);
            Assert.NotNull(Find(Panel + "Mask")); // the slider runs under the mask
            Run(0.6f);
            Assert.Null(Find(Panel + "Mask"));
            Assert.Equal(($"LV：{level}", "今日可用：9/10"), (Text(Panel + "Bg/Level"), Text(Panel + "Bg/AdUseCount")));
            Assert.StartsWith($"随机等级： <color=yellow><b>+{level}</b>", Text(Panel + "Bg/UpLevelText"));
            // The online cap is 10 minutes per level plus 10, e.g. level 2 gives 30 minutes.
            Assert.Equal($"在线收益：每分钟 0.0 金币，最多累计 {10 * level + 10}分00秒", Text(Panel + "Bg/Award1"));
            Assert.True(Find(Panel + "Bg/GetBtn").GetComponent<Button>().interactable); // ten minutes more online

            ResetGame();
            Assert.Equal((level, 9), (Data.HangLevel, Data.CurHangUpLevelCount.Read));
        }

        [Fact]
        public void NoAdPlaysWhenTodaysCountIsSpent()
        {
            OpenPanel();
            // Uses up the whole daily count, so pressing the button only shows the tip and changes
            // nothing.
            Data.CurHangUpLevelCount.Add(-10);
            Click(Panel + "Bg/UpLevelBtn");
            Run(2);
            Assert.DoesNotContain(Logs, l => l.Contains("ad playing"));
            Assert.Equal((0, 0), (Data.HangLevel, Data.CurHangUpLevelCount.Read));
            Assert.True(EngineLoop.RunUntil(() => Text("CanvasGroup/Canvas/PropTipPanel/Prop/Text") == "以达到今日最大观看次数，明天再试！", 5));
        }

        [Fact]
        public void TheLevelStopsAtTheConfiguredMaximum()
        {
            OpenPanel();
            // From 99, any random gain of 1 to 4 must be capped at 100.
            Data.HangLevel = 99;
            Click(Panel + "Bg/UpLevelBtn");
            Run(2);
            Assert.Equal(100, Data.HangLevel);
        }

        [Fact]
        public void OpeningTheOpenPanelAgain_KeepsItsLabelsUpdating_AndOneUpdater()
        {
            OpenPanel();
            // Opening an already open panel again must not add a second label updater. After the
            // close, a cleared label stays empty.
            UIManager.Instance.OpenView("OfflineAwardPanel");
            Click(Panel + "Bg/UpLevelBtn");
            Run(2);
            Assert.Equal($"在线收益：每分钟 0.0 金币，最多累计 {10 * Data.HangLevel + 10}分00秒", Text(Panel + "Bg/Award1"));
            var onlineTime = Find(Panel + "Bg/OnlineTime").GetComponent<TMP_Text>();
            Click(Panel + "Bg/CloseBtn");
            Run(0.1f);
            onlineTime.text = "";
            Run(0.1f);
            Assert.Equal("", onlineTime.text); // the closed panel's time no longer runs
        }

        [Fact]
        public void ClaimingTheOnlineAwardStartsTheOnlineTimeAfresh()
        {
            OpenPanel();
            Click(Panel + "Bg/UpLevelBtn");
            Run(2);
            // The level-up records the online period before it as one entry. Claiming clears the
            // list and restarts the total at near zero.
            Assert.Single(Data.OnlineAwardDurationList); // the period before the level-up, logged
            Click(Panel + "Bg/GetBtn");
            Run(0.1f);
            Assert.Empty(Data.OnlineAwardDurationList);
            Assert.InRange(Data.GetCurTotalOnlineDuration(), 0, 0.1);
            Assert.False(Find(Panel + "Bg/GetBtn").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AReturnAfterTwoHoursIsTipped_AndItsClaimClosesTheTip()
        {
            StartGame();
            var left = new OfflineMgr.TimeNode();
            // Saves a leave time two hours (in milliseconds) before now. Resetting the engine and
            // reloading then makes startup run the offline check against it.
            left.timestamp.Write(OfflineMgr.Instance.CurTimeNode.timestamp.Read - 2 * 3600 * 1000);
            Data.OfflineMgrTime = FJsonUtility.ToJson(left);
            Account.Instance.Save();
            EngineLoop.Reset();
            ResetGame();
            StartGame();
            Assert.StartsWith("你离开了 2小时", Text("CanvasGroup/Canvas/OfflineTipPanel/Bg/Content"));
            Assert.Contains("（看广告可再得 1）", Text("CanvasGroup/Canvas/OfflineTipPanel/Bg/Content"));
            Click("CanvasGroup/Canvas/OfflineTipPanel/Bg/GetBtn");
            Run(0.1f);
            Assert.False(UIManager.Instance.IsOpenedView("OfflineTipPanel"));
            Assert.True(GameManager.Instance.HasCheckOffline);
            // Claiming closes the tip and marks the offline check as done.
            Assert.Equal(1001, Data.GoldCurrency); // at least one gold
        }
    }
}
