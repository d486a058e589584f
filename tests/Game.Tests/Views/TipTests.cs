/*
 * These tests open the shipped tip, toast and advice views through UIManager and SystemUIMgr on a
 * bare Canvas. The constructor parents that Canvas under a CanvasGroup object, so the views land
 * where the finders look. Record builds actions that log their own name, plus " while open" when
 * CommonTipPanel is still open as they run. That lets each tip test check that the tip closes
 * before the clicked action runs. Click presses a button under the tip's Bg by calling its click
 * handler directly.
 */
using System;
using System.Collections.Generic;
using Framework.UI;
using Framework.UI.SystemUI.Script;
using IcecreamView;
using MintAnimation.Runtime.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Views;
using Xunit;

namespace Game.Tests.Views
{
    /// <summary>The shipped tip, toast and advice views, opened as the game opens them.</summary>
    public class TipTests : EngineTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty list.
        /// </summary>
        private readonly List<string> _calls = new List<string>();
        private readonly Transform _canvas;

        public TipTests()
        {
            // The Canvas carries a CanvasNode, and its parent is named CanvasGroup, so the views
            // are created under the same path the game uses.
            _canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasNode)).transform;
            _canvas.SetParent(new GameObject("CanvasGroup").transform);
        }

        /// <summary>An action that records its name and whether the tip was still open when it ran.</summary>
        private Action Record(string name) => () => _calls.Add(name + (UIManager.Instance.IsOpenedView("CommonTipPanel") ? " while open" : ""));

        private Transform Tip => _canvas.Find("CommonTipPanel");

        private static string TextOf(Transform t) => t.GetComponentInChildren<TMP_Text>().text;

        private void Click(string button) => Tip.Find("Bg/" + button).GetComponent<Button>().OnPointerClick(null);

        [Fact]
        public void ConfirmOnlyTip_HidesCancelAndImage_ClosesThenConfirms()
        {
            // The one-argument form uses the default title and shows only the confirm button.
            UIManager.Instance.OpenTip("金钱不足", Record("confirm"));

            Assert.Equal("提示", TextOf(Tip.Find("Bg/Title")));
            Assert.Equal("金钱不足", TextOf(Tip.Find("Bg/Content")));
            Assert.False(Tip.Find("Bg/CancelBtn").gameObject.activeSelf);
            Assert.False(Tip.Find("Bg/Image").gameObject.activeSelf);
            Click("ConfirmBtn");
            // The entry has no " while open" suffix, so the tip had already closed when the
            // confirm action ran.
            Assert.Equal(new[] { "confirm" }, _calls);
        }

        [Theory]
        [InlineData("ConfirmBtn", "confirm")]
        [InlineData("CancelBtn", "cancel")]
        public void TwoButtonTip_ClosesThenRunsTheClickedAction(string button, string action)
        {
            // This form takes a title, the text, and separate confirm and cancel actions.
            UIManager.Instance.OpenTip("评价反馈", "text", Record("confirm"), Record("cancel"));

            Assert.True(Tip.Find("Bg/CancelBtn").gameObject.activeSelf);
            Click(button);
            // Only the clicked button's action runs, and it runs after the tip has closed.
            Assert.Equal(new[] { action }, _calls);
        }

        [Fact]
        public void Toasts_OnOneChannelShowInTurn_TheSecondChannelIsIndependent()
        {
            // "a" and "b" share the Prop channel and queue one behind the other. "c" goes to the
            // separate Prop2 channel.
            UIManager.Instance.OpenPropTip("a");
            UIManager.Instance.OpenPropTip("b");
            UIManager.Instance.OpenProp2Tip("c");
            var prop = _canvas.Find("PropTipPanel/Prop");
            var prop2 = _canvas.Find("PropTipPanel/Prop2");

            Run(0.2f);
            // At 0.2 s the first toast of each channel is fully shown.
            Assert.Equal(("a", "c", 1f), (TextOf(prop), TextOf(prop2), prop.GetComponent<CanvasGroup>().alpha));
            Run(0.3f); // past the minimum time, "a" gives way to the waiting "b"; "c" plays on
            Assert.Equal(("b", "c"), (TextOf(prop), TextOf(prop2)));
            Assert.True(prop2.GetComponent<MintAnimator>().HasPlaying);
            // By 2.5 s both animations have ended and both toasts have faded to zero alpha.
            Run(2f);
            Assert.False(prop.GetComponent<MintAnimator>().HasPlaying || prop2.GetComponent<MintAnimator>().HasPlaying);
            Assert.Equal((0f, 0f), (prop.GetComponent<CanvasGroup>().alpha, prop2.GetComponent<CanvasGroup>().alpha));
        }

        [Fact]
        public void GameAdvicePanel_PlaysItsAnimation_ThenClosesAndCallsBack()
        {
            bool? openAtCallback = null;
            // The callback goes in as view data and records whether the advice panel was still
            // open when it ran. The cast to Action fixes the delegate type.
            SystemUIMgr.Instance.OpenView(SystemUIMgr.GameAdvicePanel, new IC_ViewData((Action)(() => openAtCallback = SystemUIMgr.Instance.IsOpenedView(SystemUIMgr.GameAdvicePanel))));
            var advice = SystemUIMgr.Instance.CurFocusView.transform.Find("Advice").GetComponent<CanvasGroup>();

            Run(1f);
            // After one second the advice is fully shown and the callback has not run yet.
            Assert.Equal((1f, null), (advice.alpha, openAtCallback));
            // RunUntil steps for up to 3 more seconds and returns true once the callback has run.
            Assert.True(EngineLoop.RunUntil(() => openAtCallback != null, 3f));
            // By the time the callback ran, the panel had closed and the advice had faded out.
            Assert.Equal((0f, false), (advice.alpha, openAtCallback));
        }
    }
}
