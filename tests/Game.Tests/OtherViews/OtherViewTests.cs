/*
 * These tests open views by name through UIManager in a game brought up by StartGame, then check
 * what appears under the canvas after the engine steps with Run or EngineLoop.Step. Two tests
 * start a local HttpListener on a free loopback port and redirect a host to it through
 * GAME_HOST_MAP, and Dispose closes that listener and clears the map. The Blur property reads the
 * blur feature out of the current URP asset, so the focus tests can follow its progress and
 * whether it is active. BuildCameraGroup supplies the UI and main cameras that the screen effect
 * panel works against.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Coffee.UIExtensions;
using Framework.RenderFeature;
using Framework.UI;
using Framework.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;
using CameraType = Framework.Utils.CameraType;

namespace Game.Tests.OtherViews
{
    /// <summary>The views opened only by name (ranking, screen effects, seed, settlement, sign-in) and the camera blur on focus.</summary>
    public class OtherViewTests : EngineTest
    {
        /// <summary>
        /// Only the mapped-host avatar test sets this, so Dispose closes it with a null check.
        /// </summary>
        private HttpListener _server;

        public override void Dispose()
        {
            _server?.Close();
            // Environment variables are process-wide, so the map is cleared here; otherwise it
            // would still redirect the host in the tests that follow.
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
            base.Dispose();
        }

        /// <summary>
        /// Takes the first renderer feature of the first renderer data and casts it, so this throws
        /// if that feature is not a GaussBlurFeature. The value is looked up again on every read.
        /// </summary>
        private static GaussBlurFeature Blur => (GaussBlurFeature)CameraEffectUtils
            .GetRenderData((UniversalRenderPipelineAsset)GraphicsSettings.currentRenderPipeline)[0].rendererFeatures[0];

        /// <summary>An object of an open view by its path under the canvas.</summary>
        private static GameObject Find(string path) => GameObject.Find("CanvasGroup/Canvas/" + path);

        /// <summary>
        /// Calls the button's click handler directly with no pointer event, so no raycast or input
        /// is involved. Find returns null for a path that is not under an open view, and the call
        /// then throws.
        /// </summary>
        private static void Click(string path) => Find(path).GetComponent<Button>().OnPointerClick(null);

        [Fact]
        public void Ranking_ListsTheEntriesAndTheOwnRow_AvatarsOfAnOutsideHostStayOnThePlaceholder()
        {
            StartGame();
            UIManager.Instance.OpenView("CommonRankingPanel");
            // Half a second of steps gives the list time to fill and the avatar requests time to
            // fail before anything is checked.
            Run(0.5f);

            var rows = Find("CommonRankingPanel/Bg/List").GetComponentsInChildren<global::Views.CommonRankingNode>();
            Assert.Equal(9, rows.Length); // the rows that fit the list's height
            // The first list row and the player's own row show the same rank text, and each row's
            // name and score come from its own data.
            Assert.Equal(new[] { "第0名", "Name0", "Score0" }, new[] { rows[0].Rank.text, rows[0].Name.text, rows[0].Score.text });
            Assert.Equal(new[] { "第0名", "MyName", "MyScore" }, Find("CommonRankingPanel/Bg/MyNode").GetComponentsInChildren<TMP_Text>().Select(t => t.text));
            // Every row keeps the placeholder sprite named "avatar" because the avatar host is not
            // mapped here, which the logged connection error below confirms.
            Assert.All(rows, r => Assert.Equal("avatar", r.Avatar.sprite.name));
            Assert.Contains("Warning: WebImgLoader: https://www.baidu.com/img/bd_logo1.png failed (ConnectionError)", Logs);

            // Closing through the panel's own button has to remove it from the opened views.
            Click("CommonRankingPanel/Bg/CloseBtn");
            Assert.False(UIManager.Instance.IsOpenedView("CommonRankingPanel"));
        }

        [Fact]
        public void Ranking_AvatarFromAHostMappedHere_IsShownAtThePicturesSize()
        {
            // Binding to port 0 makes the OS choose a free port. The probe is stopped at once so
            // that HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new HttpListener();
            _server.Prefixes.Add($"http://127.0.0.1:{port}/");
            _server.Start();
            // a PNG's signature and IHDR chunk: 64 x 32
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
            // This background loop answers one request per pass until the listener stops
            // listening, which happens when Dispose closes it.
            Task.Run(async () =>
            {
                while (_server.IsListening)
                {
                    var context = await _server.GetContextAsync();
                    // Only the avatar's path receives the image header. Any other path receives
                    // three bytes that are not an image.
                    context.Response.OutputStream.Write(context.Request.Url.AbsolutePath == "/img/bd_logo1.png" ? png : new byte[] { 1, 2, 3 });
                    context.Response.Close();
                }
            });
            // Points the avatar's host at this local server, and it is set before the game starts.
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", $"www.baidu.com=127.0.0.1:{port}");
            StartGame();
            UIManager.Instance.OpenView("CommonRankingPanel");
            var avatar = Find("CommonRankingPanel/Bg/MyNode/Avatar").GetComponent<Image>();
            var clock = Stopwatch.StartNew();
            // Steps the engine until the placeholder sprite is replaced. The 10 second wall-clock
            // cap turns a failed load into an assertion failure instead of a hang, and the 1 ms
            // sleep leaves the server task time to run.
            while (avatar.sprite.name == "avatar" && clock.Elapsed.TotalSeconds < 10)
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }

            Assert.Equal((64, 32), (avatar.sprite.texture.width, avatar.sprite.texture.height));
            // The pivot (32, 16) is half of 64 by 32, so the sprite is built centred on the
            // picture.
            Assert.Equal(new Vector2(32, 16), avatar.sprite.pivot);
        }

        /// <summary>The boot scene's cameras, as the Player builds them.</summary>
        private static void BuildCameraGroup()
        {
            var group = new GameObject("CameraGroup");
            // The group stays inactive while CameraGroup is added, so the component's startup runs
            // only after its Cameras list is filled.
            group.SetActive(false);
            var cameras = new[] { CameraType.UI, CameraType.Main }
                .Select(t => new CameraNode { Type = t, Camera = new GameObject(t + "Camera", typeof(Camera)).GetComponent<Camera>() }).ToList();
            // Cameras is a private field set by reflection. GetField returns null if no such field
            // exists, and SetValue then throws.
            typeof(CameraGroup).GetField("Cameras", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(group.AddComponent<CameraGroup>(), cameras);
            group.SetActive(true);
        }

        [Fact]
        public void ScreenEffects_ASparkleAtEachPress_BackToThePoolAfterHalfASecond_AndTheFlashLoopsAsTheEventSays()
        {
            StartGame();
            BuildCameraGroup();
            UIManager.Instance.OpenView("ScreenEffectPanel");
            var view = Find("ScreenEffectPanel").transform;
            var flash = view.Find("Flicker").GetComponent<CanvasGroup>();
            Assert.Equal(0, flash.alpha);

            // Position and press are set before a single step, so the panel sees the press in that
            // frame.
            Input.mousePosition = new Vector3(100, 50, 0);
            Input.PressMouseButton(0);
            EngineLoop.Step();
            var sparkle = view.Find("Sparkle(Clone)");
            Assert.True(sparkle.gameObject.activeSelf && sparkle.GetComponentInChildren<ParticleSystem>().isPlaying);
            // Projecting the sparkle back through the UI camera gives the pressed point, which
            // shows the sparkle was placed under the cursor.
            Assert.Equal(new Vector2(100, 50), RectTransformUtility.WorldToScreenPoint(CameraGroup.Instance.GetCamera(CameraType.UI), sparkle.position));
            // 0.6 s is past the half-second lifetime, so by now the sparkle has been returned to
            // the pool as inactive.
            Run(0.6f);
            Assert.False(sparkle.gameObject.activeSelf);
            Input.PressMouseButton(0);
            EngineLoop.Step();
            Assert.True(sparkle.gameObject.activeSelf); // the pooled one again
            // The count includes inactive children. Exactly one clone means the second press
            // reused the pooled sparkle instead of making a new one.
            Assert.Single(view.GetComponentsInChildren<UIParticle>(true), p => p.name == "Sparkle(Clone)");

            // Event 200005 with argument 3. Going by the test name, the argument sets how many
            // times the flash loops.
            EventManager.Instance.SendEvent(200005, 3);
            // The flash jumps to full alpha during SendEvent itself, with no engine step in
            // between.
            Assert.Equal(1, flash.alpha);
            Run(0.75f);
            Assert.InRange(flash.alpha, 0.4f, 0.6f); // halfway through the third flash
            Run(0.2f);
            // At 0.95 s after the event all three flashes are over and the flash is hidden again.
            Assert.Equal(0, flash.alpha);

            UIManager.Instance.CloseView("ScreenEffectPanel");
            // With the panel closed, a press no longer brings the pooled sparkle back.
            Input.PressMouseButton(0);
            EngineLoop.Step();
            Assert.False(sparkle.gameObject.activeSelf);
        }

        [Fact]
        public void Blur_ComesWithTheFocusOfABlurredView_StaysWhileFocusPassesBetweenThem_GoesOnlyBackHome()
        {
            StartGame();
            UIManager.Instance.OpenView("CommonRankingPanel");
            // 0.1 s into the fade, progress sits mid-way. By 0.3 s the blur is complete and the
            // feature is active.
            Run(0.1f);
            Assert.InRange(Blur.setting.blurProgress, 0.3f, 0.7f);
            Run(0.2f);
            Assert.Equal((1f, true, true), (Blur.setting.blurProgress, Blur.setting.isBlur, Blur.isActive));

            // Opening and closing a second view in the same frame moves focus away and back. The
            // blur has to stay at full the whole time.
            UIManager.Instance.OpenView("SignInPanel");
            UIManager.Instance.CloseView("SignInPanel");
            Run(0.1f);
            Assert.Equal(1f, Blur.setting.blurProgress);

            // The blur fades to 0 and the feature turns off only once focus is back on the home
            // view.
            UIManager.Instance.CloseView("CommonRankingPanel");
            Run(0.3f);
            Assert.Equal((0f, false), (Blur.setting.blurProgress, Blur.isActive));
        }

        [Fact]
        public void CameraEffects_GrayBeforeAnyBlur_AndANewBlurTakesOverTheRunningOne()
        {
            // Gray is set before StartGame, when no blur has played yet, and it takes effect at
            // once.
            CameraEffectUtils.Instance.SetGameGray(true); // before the start: no blur has played yet
            Assert.True(Blur.setting.isGray);

            StartGame();
            int firstDone = 0, secondDone = 0;
            // The first blur runs to 1 over 0.5 s. At 0.3 s a second blur toward 0 takes over.
            CameraEffectUtils.Instance.SetGameCamBlur(1, 0.5f, () => firstDone++);
            Run(0.3f);
            CameraEffectUtils.Instance.SetGameCamBlur(0, 0.5f, () => secondDone++);
            Run(0.3f); // past the end of the first one
            // At 0.6 s the first blur would have ended, yet neither callback has run: the first
            // was replaced, and progress is partway down.
            Assert.Equal((0, 0), (firstDone, secondDone));
            Assert.InRange(Blur.setting.blurProgress, 0.1f, 0.5f);
            Run(0.3f);
            // At 0.9 s the second blur has finished and its callback has run once. The replaced
            // blur's callback never runs.
            Assert.Equal((0, 1, 0f), (firstDone, secondDone, Blur.setting.blurProgress));
        }

        /// <summary>
        /// Each case opens a view, presses its button, and expects the home view to have focus with
        /// no blur.
        /// </summary>
        [Theory]
        [InlineData("SeedPanel", "CloseBtn")]
        [InlineData("SettlementPanel", "GetBtn")]
        public void SeedAndSettlement_TheirButtonGoesBackHome(string view, string button)
        {
            StartGame();
            UIManager.Instance.OpenView(view);
            Run(0.3f);
            Click($"{view}/Bg/{button}");
            Run(0.3f);

            Assert.False(UIManager.Instance.IsOpenedView(view));
            Assert.Equal("HomePanel", UIManager.Instance.CurFocusView.name);
            Assert.Equal(0f, Blur.setting.blurProgress);
        }
    }
}
