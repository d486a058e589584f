/*
 * Runs achievement scenarios on a fresh game that EngineTest's constructor sets up, advancing game
 * time with Run in frames of 1/30 s. Each check reads the open tip under the canvas, the
 * achievement list rows, or the account's saved achievement data. The first test sends two
 * completions close together and follows the tip's animator states as one tip replaces the other.
 * The second test checks the list's order and count before and after a hidden achievement
 * completes.
 */
using System.AchieveSystem;
using EventManager = System.EventManager;
using System.Linq;
using Framework.UI;
using UIModules.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Home.HomeTests;

namespace Game.Tests.Home
{
    /// <summary>Achievements: counting, the pop-up queue and the list view.</summary>
    public class AchievementTests : EngineTest
    {
        /// <summary>
        /// Looked up by path on every use, so it is null whenever the tip view is not open.
        /// </summary>
        private static Transform Tip => GameObject.Find("CanvasGroup/Canvas/AchievementTip/Tip")?.transform;

        /// <summary>
        /// Throws a NullReferenceException when Tip is null, so read it only while a tip is
        /// showing.
        /// </summary>
        private static string TipName => Tip.Find("Name").GetComponent<Text>().text;

        [Fact]
        public void TwoCompletions_PopUpInTurn_TheFirstCutShortWhileTheSecondWaits()
        {
            Offline.HangUpTests.OpenPanel();
            Run(2); // the start's own completion (1000 gold) has shown and gone
            Assert.False(UIManager.Instance.IsOpenedView("AchievementTip"));
            Click("UpLevelBtn"); // the hang-up panel's rewarded ad, counted through the game's global ad hook
            Run(1);
            EventManager.Instance.SendEvent(10004, 9000); // TotalCoin reaches 10000
            Run(1);
            // Animator.state is simply the name last passed to Play, so "Show" and "Hide" are what
            // the tip's code asked for.
            Assert.Equal(("赞助商的朋友", "普通成就", "Show"), (TipName, Tip.Find("Kind").GetComponent<Text>().text, Tip.GetComponent<Animator>().state));
            // Run(0.5f) steps RoundToInt(0.5 × 30) = 15 frames.
            Run(0.5f); // 0.35 s in plus 1 s (half the wait, another is queued)
            Assert.Equal("Hide", Tip.GetComponent<Animator>().state);
            Run(0.5f);
            Assert.Equal("家财万贯", TipName);
            Run(1.5f); // the last one takes the whole wait
            Assert.Equal("Show", Tip.GetComponent<Animator>().state);
            Run(1);
            Assert.False(UIManager.Instance.IsOpenedView("AchievementTip"));

            Click("UpLevelBtn"); // each row completes once
            Run(1.5f);
            // A second ad raises the WatchAd count to 2 but shows no new tip.
            Assert.False(UIManager.Instance.IsOpenedView("AchievementTip"));
            Assert.Equal(new[] { 1, 3, 2 }, Account.Instance.AccountGameData.AchievementData.AchieveIDs);
            Assert.Equal(2, Account.Instance.AccountGameData.AchievementData.GetCodeInfo(AchievementCode.WatchAd).Count);
        }

        [Fact]
        public void AchievementList_CompletedHiddenFirst_ThenCompleted_ThenOpen_WithoutOpenHiddenOnes()
        {
            StartGame();
            Run(3);
            // Sorting by Index fixes the row order whatever the hierarchy order is; each row reads
            // as "name state".
            string[] Rows() => GameObject.Find("List").GetComponentsInChildren<AchievementItem>().OrderBy(c => c.Index)
                .Select(c => c.Name.text + " " + c.State.text).ToArray();
            UIManager.Instance.OpenView("AchievementPanel");
            Assert.Equal("1 / 5", GameObject.Find("Count").GetComponent<Text>().text);
            Assert.Equal(new[] { "小有积蓄 完成", "家财万贯 1000/10000", "赞助商的朋友 0/1", "新品种 0/1" }, Rows());
            Click("CloseBtn");

            Click("SettingBtn");
            Click("AboutBtn"); // completes the hidden one
            Assert.Equal(("好奇心", "隐藏成就"), (TipName, Tip.Find("Kind").GetComponent<Text>().text));
            UIManager.Instance.OpenView("AchievementPanel");
            Assert.Equal("2 / 5", GameObject.Find("Count").GetComponent<Text>().text);
            Assert.Equal(new[] { "好奇心 完成", "小有积蓄 完成", "家财万贯 1000/10000" }, Rows().Take(3));
        }
    }
}
