/*
 * Drives the hang-up panel's first-run guide end to end through the engine loop. It finds UI by
 * hierarchy path under the shared canvas and presses buttons by calling their click handler
 * directly. OpenPanel builds a camera group, starts the game and opens the panel. Each test then
 * walks the guide's steps, with short Run calls between clicks so the guide manager and its panel
 * can react. The tests check the tip texts, where the guide frame and tip window land, that
 * finishing writes the guide id to the account's system save, and that closing the panel or
 * stopping the guide part-way marks nothing complete.
 */
using System.Collections.Generic;
using System.Guide;
using System.IO;
using System.Reflection;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Guide
{
    /// <summary>Job 12: the hang-up panel's guide (tip window, screen-touch node, button node) through GuideMgr and GuidePanel.</summary>
    public class GuideTests : EngineTest
    {
        /// <summary>
        /// Every path passed to Find, Text and Click is relative to this root.
        /// </summary>
        private const string Canvas = "CanvasGroup/Canvas/";
        private const string Panel = Canvas + "OfflineAwardPanel/";

        /// <summary>
        /// GameObject.Find yields null for objects that are missing or inactive, so an Assert.Null
        /// on it covers both a destroyed node and a hidden one.
        /// </summary>
        private static GameObject Find(string path) => GameObject.Find(Canvas + path);

        private static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Fires the button's click handler directly with no event data, so no pointer input or
        /// event system is involved.
        /// </summary>
        private static void Click(string path) => Find(path).GetComponent<Button>().OnPointerClick(null);

        /// <summary>The boot scene's camera group (as the Player builds it), the start, then the hang-up panel.</summary>
        private static void OpenPanel()
        {
            // The group stays inactive while the private Cameras list is filled by reflection, so
            // the list holds the UI camera before the component is activated.
            var group = new GameObject("CameraGroup");
            group.SetActive(false);
            var cameras = new List<CameraNode> { new CameraNode { Type = global::Framework.Utils.CameraType.UI, Camera = new GameObject("UICamera", typeof(Camera)).GetComponent<Camera>() } };
            // Cameras is a non-public instance field, so it is set through reflection on the
            // component just added.
            typeof(CameraGroup).GetField("Cameras", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(group.AddComponent<CameraGroup>(), cameras);
            group.SetActive(true);
            StartGame();
            ((RectTransform)GameObject.Find("Canvas").transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            // Run(1) gives the guide time to start and show its first tip window.
            UIManager.Instance.OpenView("OfflineAwardPanel");
            Run(1);
        }

        /// <summary>Steps one and two: the tip window confirmed, the level node's screen touch pressed.</summary>
        private static void ToTheButtonNode()
        {
            // Each press is followed by a short Run so the next guide node can be built before it
            // is used.
            Click("CommonTipPanel/Bg/ConfirmBtn");
            Run(0.1f);
            Click("OfflineAwardPanel/Guide/ScreenTouch");
            Run(0.1f);
        }

        [Fact]
        public void TheGuideRunsItsThreeNodes_IsSaved_AndDoesNotReplay()
        {
            OpenPanel();
            // The first node is the common tip window, and its content must match the guide's
            // first text exactly.
            Assert.Equal("在线挂机会累积金币，离线也有收益。来看看怎么让收益更多吧！", Text("CommonTipPanel/Bg/Content"));
            Click("CommonTipPanel/Bg/ConfirmBtn");
            Run(0.1f);
            // Once the tip is confirmed, the guide panel takes over and shows the level node's
            // text.
            Assert.Equal("这是挂机等级：等级越高，在线和离线的收益越多，可累计的时间越长", Text("GuidePanel/TipWindow/Text"));
            Assert.Null(Find("GuidePanel/Mask")); // the level node has no mask; the frame follows it
            var level = (RectTransform)Find("OfflineAwardPanel/Bg/Level").transform;
            // The guide's Target frame must copy both the level node's rect size and its world
            // position.
            Assert.Equal(level.rect.size, ((RectTransform)Find("GuidePanel/Target").transform).rect.size);
            Assert.Equal(level.position, Find("GuidePanel/Target").transform.position);

            // Pressing the screen-touch node destroys that button and moves on to the button node,
            // which brings a mask.
            Click("OfflineAwardPanel/Guide/ScreenTouch");
            Run(0.1f);
            Assert.Null(Find("OfflineAwardPanel/Guide/ScreenTouch"));
            Assert.NotNull(Find("GuidePanel/Mask"));
            var tip = (RectTransform)Find("GuidePanel/TipWindow").transform;
            // The expected offset sums to (0, -35).
            Assert.Equal(new Vector2(0, -260 + 60 + 65 + 100), tip.anchoredPosition); // too wide for either side: above the button, 65 apart
            // The guide panel's copy of the button ends the guide when pressed.
            Click("GuidePanel/UpLevelBtn");
            Run(0.1f);

            Assert.False(UIManager.Instance.IsOpenedView("GuidePanel"));
            // After the guide panel closes, the panel's own UpLevelBtn must be back at sibling
            // index 7.
            Assert.Equal(7, Find("OfflineAwardPanel/Bg/UpLevelBtn").transform.GetSiblingIndex());
            // Completion is written to the system save file, which is named by the account's local
            // id.
            Assert.Contains("HangUpGuide", File.ReadAllText(Path.Combine(SaveFolder, $"AccountSystemData_{Account.Instance.LocalId}.json")));
            // The extra 1.5 seconds let the level-up started by the same press finish.
            Run(1.5f);
            Assert.InRange(Account.Instance.AccountGameData.HangLevel, 1, 4); // the node's button did its own work too
            // A second press must not add the guide id again, so the table still holds exactly one
            // entry.
            Click("OfflineAwardPanel/Bg/UpLevelBtn"); // the finished step's listener moves nothing on
            Assert.Equal(new[] { "HangUpGuide" }, Account.Instance.AccountSystemData.CompleteGuideTable);

            // Closing and reopening the panel shows neither the tip window nor the Guide node,
            // because a completed guide does not replay.
            UIManager.Instance.CloseView("OfflineAwardPanel");
            Run(0.1f);
            UIManager.Instance.OpenView("OfflineAwardPanel");
            Run(1);
            Assert.False(UIManager.Instance.IsOpenedView("CommonTipPanel"));
            Assert.Null(Find("OfflineAwardPanel/Guide"));
        }

        [Fact]
        public void ClosingThePanelMidGuideStopsIt_AndTheNextOpenPlaysItAgain()
        {
            OpenPanel();
            ToTheButtonNode();
            // Closing the panel in the middle of the guide closes the guide panel, clears the
            // current node and records nothing as complete.
            UIManager.Instance.CloseView("OfflineAwardPanel");
            Run(0.1f);
            Assert.False(UIManager.Instance.IsOpenedView("GuidePanel"));
            Assert.Null(MgrBase<GuideMgr>.Instance.CurGuideNode);
            Assert.Empty(Account.Instance.AccountSystemData.CompleteGuideTable);

            // Because nothing was saved, the next open starts over from the tip window and reaches
            // the button node again.
            UIManager.Instance.OpenView("OfflineAwardPanel");
            Run(1);
            Assert.True(UIManager.Instance.IsOpenedView("CommonTipPanel"));
            ToTheButtonNode();
            Assert.NotNull(Find("GuidePanel/UpLevelBtn"));
        }

        [Fact]
        public void StoppingTheGuideAtTheScreenTouchNode_HidesItsScreenButton()
        {
            OpenPanel();
            Click("CommonTipPanel/Bg/ConfirmBtn");
            Run(0.1f);
            Assert.NotNull(Find("OfflineAwardPanel/Guide/ScreenTouch"));
            // StopGuide acts at once, with no Run in between, and removes the screen-touch button
            // while no guide panel is open.
            MgrBase<GuideMgr>.Instance.StopGuide("HangUpGuide");
            Assert.Null(Find("OfflineAwardPanel/Guide/ScreenTouch"));
            Assert.False(UIManager.Instance.IsOpenedView("GuidePanel"));
        }
    }
}
