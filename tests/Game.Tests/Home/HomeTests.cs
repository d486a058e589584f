/*
 * Exercises the home screen after StartGame: the CG button's book intro and the way back, and gold
 * changes through the plus button and event 10004. Click finds a GameObject by name anywhere in
 * the scene and fires its Button. It is internal and static so the news and settings tests can
 * import it. Gold and TotalCoin read straight from the account's game data, so the assertions see
 * the live values rather than what the UI shows.
 */
using System;
using System.AchieveSystem;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;
using Framework.RenderFeature;
using Framework.UI;

namespace Game.Tests.Home
{
    /// <summary>The home screen's CG intro and the gold event 10004, from the start.</summary>
    public class HomeTests : EngineTest
    {
        internal static void Click(string name) => GameObject.Find(name).GetComponent<Button>().OnPointerClick(null);

        private static long Gold => Account.Instance.AccountGameData.GoldCurrency;

        /// <summary>
        /// TotalCoin is the achievement counter for gold gained, which is kept apart from the
        /// current balance.
        /// </summary>
        private static long TotalCoin => Account.Instance.AccountGameData.AchievementData.GetCodeInfo(AchievementCode.TotalCoin).Count;

        [Fact]
        public void CGButton_FliesTheBookIn_TurnsItsPages_FadesTheTargetIn_AndAPressOnItReturnsHome()
        {
            StartGame();
            Click("CGBtn"); // a persistent call of the prefab's button: HomePanel.OnClick_ToCG
            var panel = GameObject.Find("CGLoadingPanel").transform;
            var book = (RectTransform)panel.Find("Book");
            // The book starts at (300, -1500, 0), and after 1.6 seconds it has reached the origin
            // with no z rotation.
            Assert.Equal(new Vector3(300, -1500, 0), book.anchoredPosition3D);
            Run(1.6f);
            Assert.Equal(Vector3.zero, book.anchoredPosition3D);
            Assert.Equal(0, book.eulerAngles.z, 3);
            Run(1.5f); // the book plays: the cover turns, pages fly out of the pool
            Assert.True(panel.Find("Book/Cover").gameObject.activeSelf);
            Assert.NotEmpty(panel.Find("Book/Pages").GetComponentsInChildren<BookPaper>());
            // While the pages play, the target stays fully transparent.
            Assert.Equal(0, panel.Find("Target").GetComponent<CanvasGroup>().alpha);
            // After 3.5 more seconds the pages are returned, the cover is hidden and the target
            // has faded in to alpha 1.
            Run(3.5f);
            Assert.Empty(panel.Find("Book/Pages").GetComponentsInChildren<BookPaper>());
            Assert.False(panel.Find("Book/Cover").gameObject.activeSelf);
            Assert.Equal(1, panel.Find("Target").GetComponent<CanvasGroup>().alpha);
            // The CG render feature is looked up on the pipeline's renderer at index 1. It must be
            // enabled at intensity 1 while the CG is open and disabled at 0 after closing.
            var features = CameraEffectUtils.GetRenderData((UniversalRenderPipelineAsset)GraphicsSettings.currentRenderPipeline)[1].rendererFeatures;
            var oldFilm = ((CGRenderFeature)features.Find(f => f is CGRenderFeature)).settings;
            Assert.Equal((true, 1f), (oldFilm.enable, oldFilm.globalIntensity));
            Click("Target"); // a persistent call of the prefab's image button: the view's CloseView
            Assert.False(UIManager.Instance.IsOpenedView("CGLoadingPanel"));
            Assert.Equal((false, 0f), (oldFilm.enable, oldFilm.globalIntensity));
        }

        [Fact]
        public void PlusButton_AddsSavedGold_ToastsIt_AndCountsTowardTotalCoin()
        {
            StartGame(); // an empty purse is topped up with 1000 as home opens
            // The start-up top-up counts toward TotalCoin as well, so both values read 1000.
            Assert.Equal((1000, 1000), (Gold, TotalCoin));
            // One press adds 500, which shows in the money text, in the toast and in TotalCoin.
            Click("AddMoneyBtn");
            Run(0.5f);
            Assert.Equal("1500", GameObject.Find("Money").GetComponent<TMP_Text>().text);
            Assert.Contains("+ 500", GameObject.Find("CanvasGroup/Canvas/PropTipPanel/Prop/Text").GetComponent<TMP_Text>().text);
            Assert.Equal(1500, TotalCoin);
            // ResetGame reloads from the save, so reading 1500 back shows that the addition was
            // saved.
            ResetGame(); // read back from the save
            Assert.Equal(1500, Gold);
        }

        [Theory]
        [InlineData(-300, -300, 0, "<color=#FF0000>-300</color>")]
        [InlineData(2.5f, 2, 2, "+ 2")]
        [InlineData(0, 0, 0, null)]
        public void GoldEvent_RoundsHalvesToEven_CountsOnlyGains_AndToastsNothingForZero(float amount, int goldChange, int coinChange, string toast)
        {
            StartGame();
            Run(3);
            var text = GameObject.Find("CanvasGroup/Canvas/PropTipPanel/Prop/Text").GetComponent<TMP_Text>();
            // The toast text is cleared, so an empty text afterwards means the event showed no
            // toast.
            text.text = "";
            var save = Path.Combine(SaveFolder, $"AccountGameData_{Account.Instance.LocalId}.json");
            // The save file is deleted first, so File.Exists proves that this event wrote it.
            File.Delete(save);
            EventManager.Instance.SendEvent(10004, amount);
            Assert.Equal((1000 + goldChange, 1000 + coinChange), (Gold, TotalCoin));
            if (toast == null) Assert.Equal("", text.text);
            else Assert.Contains(toast, text.text);
            Assert.True(File.Exists(save)); // saved even for zero
        }
    }
}
