/*
 * These tests check UIManager's view lifecycle with ProbeA and ProbeB, two views built from prefab
 * JSON files written into a temp Assets folder that Application.dataPath points to. Each prefab
 * carries an IC_AbstractView and a ProbeModule. The module appends "name:call" to a static list
 * for every lifecycle hook it overrides and for event 777 through its bound handler. The tests
 * compare the exact order of those entries. Because the list is static, ViewTests clears it in its
 * constructor, and Dispose unsets dataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework.UI;
using IcecreamView;
using UnityEngine;
using Xunit;

namespace Game.Tests.Views
{
    /// <summary>Records what the controller calls, as "View:call".</summary>
    public class ProbeModule : IC_AbstractModule
    {
        /// <summary>
        /// Static, so both probe views and every test write to the same list. ViewTests clears it
        /// before each test.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// name is the GameObject's name, so entries read as the view name followed by the call.
        /// </summary>
        private void Log(string call) => Calls.Add(name + ":" + call);

        public override void OnInitView() => Log("init");

        /// <summary>
        /// With no data the entry is "open " with a trailing space, which ProbeB's expected entry
        /// relies on.
        /// </summary>
        public override void OnOpenView(IC_ViewData data) => Log("open " + data?.GetValue<string>(0));

        public override void OnCloseView() => Log("close");

        public override void OnDestroyView() => Log("destroy");

        public override void OnFocusActive() => Log("focus");

        /// <summary>
        /// The focused view is read while this view loses focus, which shows the new view already
        /// holds it.
        /// </summary>
        public override void OnFocusInactive() => Log("blur, focus on " + UIManager.Instance.CurFocusView?.name);

        [BindUIEvent(777)]
        private void OnProbe(EventArg arg) => Log("event " + arg.GetValue<int>(0));
    }

    /// <summary>Views from prefabs in a temp Assets folder, opened through UIManager as the game does.</summary>
    public class ViewTests : EngineTest
    {
        private readonly Transform _canvas;

        public ViewTests()
        {
            var assets = Path.Combine(Path.GetTempPath(), "game-tests-views", "Assets");
            Directory.CreateDirectory(Path.Combine(assets, "GameRes", "View"));
            foreach (var view in new[] { "ProbeA", "ProbeB" })
            {
                // Each stub prefab names its two components by full type name. The
                // Assets/GameRes/View folder is where UIManager looks for the view.
                File.WriteAllText(Path.Combine(assets, "GameRes", "View", view + ".prefab"),
                    $@"{{""name"":""{view}"",""components"":[{{""type"":""IcecreamView.IC_AbstractView""}},{{""type"":""Game.Tests.Views.ProbeModule""}}]}}");
            }
            Application.dataPath = assets;
            _canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasNode)).transform;
            _canvas.SetParent(new GameObject("CanvasGroup").transform);
            ProbeModule.Calls.Clear();
        }

        public override void Dispose()
        {
            Application.dataPath = null;
            base.Dispose();
        }

        private static List<string> Calls => ProbeModule.Calls;

        [Fact]
        public void OpenView_MakesTheViewOnce_InitsItOnce_AndHandsOnTheData()
        {
            UIManager.Instance.OpenView("ProbeA", new IC_ViewData("x"));
            // Opening an already open view calls open again with the new data, but runs no second
            // init and no second focus.
            UIManager.Instance.OpenView("ProbeA", new IC_ViewData("y"));

            Assert.Equal(new[] { "ProbeA:init", "ProbeA:open x", "ProbeA:focus", "ProbeA:open y" }, Calls);
            Assert.Single(_canvas.GetComponentsInChildren<IC_AbstractView>(), v => v.name == "ProbeA");
            Assert.True(UIManager.Instance.IsOpenedView("ProbeA"));
        }

        [Fact]
        public void BoundHandlers_ReceiveEvents_OnlyWhileTheViewIsOpen()
        {
            EventManager.Instance.SendEvent(777, 1);
            UIManager.Instance.OpenView("ProbeA");
            EventManager.Instance.SendEvent(777, 2);
            UIManager.Instance.CloseView("ProbeA");
            EventManager.Instance.SendEvent(777, 3);

            // Only the event sent while the view was open reaches the handler.
            Assert.Equal(new[] { "ProbeA:event 2" }, Calls.Where(c => c.Contains("event")));
        }

        [Fact]
        public void Focus_MovesToTheNewView_AndBackDownOnClose_BeforeTheCallback()
        {
            UIManager.Instance.OpenView("ProbeA");
            UIManager.Instance.OpenView("ProbeB");
            // Skip(3) drops ProbeA's own init, open and focus.
            Assert.Equal(new[] { "ProbeB:init", "ProbeB:open ", "ProbeA:blur, focus on ProbeB", "ProbeB:focus" }, Calls.Skip(3));
            Calls.Clear();

            UIManager.Instance.CloseView("ProbeB", () => Calls.Add("closed"));
            // A second close of a view that is already closed still runs its callback.
            UIManager.Instance.CloseView("ProbeB", () => Calls.Add("closed again"));

            // Close, destroy and the focus hand-back to ProbeA all happen before either close
            // callback runs.
            Assert.Equal(new[] { "ProbeB:close", "ProbeB:destroy", "ProbeB:blur, focus on ProbeA", "ProbeA:focus", "closed", "closed again" }, Calls);
            Assert.Equal("ProbeA", UIManager.Instance.CurFocusView.name);
        }

        [Fact]
        public void OnceView_IsDestroyedOnClose_AndMadeAnewOnTheNextOpen()
        {
            UIManager.Instance.OpenView("ProbeA");
            var first = _canvas.Find("ProbeA");
            UIManager.Instance.CloseView("ProbeA");
            // Unity's Destroy takes effect at the end of the frame, so a short run is needed
            // before the old view is gone.
            Run(0.1f);
            UIManager.Instance.OpenView("ProbeA");

            // Unity's overloaded equality makes a destroyed object compare equal to null, which is
            // why this is not Assert.Null.
            Assert.True(first == null);
            Assert.NotNull(_canvas.Find("ProbeA"));
            // A view made anew is initialised again, so init is logged twice.
            Assert.Equal(2, Calls.Count(c => c == "ProbeA:init"));
        }
    }
}
