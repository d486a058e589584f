/*
 * UI tests for the seed select and strategy hub panels. They find objects by their scene path
 * under CanvasGroup/Canvas, press buttons through OnPointerClick, and advance time with Run. The
 * asserts cover both the panel text and the account data, and ResetGame checks that the changes
 * were saved.
 */
using System.Linq;
using Framework.UI;
using Framework.Utils.UITools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Mvp
{
    /// <summary>Job 13: the MVP prototype's seed select and strategy hub, opened by name from the home screen.</summary>
    public class MvpTests : EngineTest
    {
        private const string Hub = "CanvasGroup/Canvas/MvpHubPanel/";

        private static AccountGameData Data => Account.Instance.AccountGameData;

        private static GameObject Find(string path) => GameObject.Find(path);

        private static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

        private static void Click(string path) => Find(path).GetComponent<Button>().OnPointerClick(null);

        /// <summary>
        /// Keeps running the engine until the tip panel shows this exact text, up to a limit of 5.
        /// It returns false if the text never appears.
        /// </summary>
        private static bool Toast(string text) =>
            EngineLoop.RunUntil(() => Text("CanvasGroup/Canvas/PropTipPanel/Prop/Text") == text, 5);

        private static void OpenHub(long gold, int greenLevel = 0)
        {
            StartGame();
            // Sets gold to exactly the given amount by adding the difference, which may be
            // negative.
            Data.AddCurrency(gold - Data.GoldCurrency, false);
            Data.MvpStrategyLevels["GREEN"] = greenLevel;
            UIManager.Instance.OpenView("MvpHubPanel");
            Run(0.1f);
        }

        [Fact]
        public void ASelectedCropIsKept_AndAStrategyUpgradeIsPaidAndSaved()
        {
            StartGame();
            UIManager.Instance.OpenView("MvpSeedSelectPanel");
            Run(0.1f);
            // Only instantiated "Cell(Clone)" buttons count as cells. The select button must not
            // exist until a cell is chosen.
            var cells = Find("CanvasGroup/Canvas/MvpSeedSelectPanel/List").GetComponentsInChildren<Button>().Where(b => b.name == "Cell(Clone)").ToArray();
            Assert.Equal(new[] { "番茄", "生菜" }, cells.Select(c => c.GetComponentInChildren<TMP_Text>().text));
            Assert.Null(Find("CanvasGroup/Canvas/MvpSeedSelectPanel/SelectBtn"));
            cells[1].OnPointerClick(null);
            Assert.Equal(new[] { false, true }, cells.Select(c => c.transform.Find("Selected").gameObject.activeSelf));
            Click("CanvasGroup/Canvas/MvpSeedSelectPanel/SelectBtn");
            Run(0.1f);
            Assert.False(UIManager.Instance.IsOpenedView("MvpSeedSelectPanel"));
            // Choosing the second cell stores crop id 1.
            Assert.Equal((1, 8f), (Data.MvpCropData.CropId, Data.MvpCropData.PhaseContext.PlantData.Appearance));

            UIManager.Instance.OpenView("MvpHubPanel");
            Run(0.1f);
            Assert.Equal("GREEN\n等级:0/5\n费用:300", Find(Hub + "Strategies/GreenBtn").GetComponent<FButton>().Text);
            Click(Hub + "Strategies/GreenBtn");
            Run(0.5f);
            // The level 0 upgrade costs 300 and gold ends at 700, so the starting gold is 1000.
            // The next cost shown is 450.
            Assert.Equal((700, 1), (Data.GoldCurrency, Data.MvpStrategyLevels["GREEN"]));
            Assert.Equal("GREEN\n等级:1/5\n费用:450", Find(Hub + "Strategies/GreenBtn").GetComponent<FButton>().Text);
            Assert.Equal("当前金币：700", Text(Hub + "Top/Currency"));
            Assert.True(Toast("升级成功！GREEN策略等级提升至1级"));

            // Reloads the game, so these values must have been saved.
            ResetGame();
            Assert.Equal((700, 1, 1), (Data.GoldCurrency, Data.MvpStrategyLevels["GREEN"], Data.MvpCropData.CropId));
        }

        [Theory]
        [InlineData(299, 0, "金币不足，需要300金币")]
        [InlineData(5000, 5, "已达到最高等级: 5")]
        public void AnUpgradeIsRefused_WithTooLittleGoldOrAtTheTopLevel(long gold, int level, string tip)
        {
            OpenHub(gold, level);
            Click(Hub + "Strategies/GreenBtn");
            Assert.True(Toast(tip));
            Assert.Equal((gold, level), (Data.GoldCurrency, Data.MvpStrategyLevels["GREEN"]));
        }

        [Theory]
        [InlineData(999, 1999, "金币 <sprite name=gold> <b><color=#00FF00>+ 1000</color></b>")]
        [InlineData(1000, 1000, "你目前还有钱，无法使用花呗")]
        public void TheTopUpIsGivenOnlyBelowAThousand(long gold, long after, string tip)
        {
            OpenHub(gold);
            Click(Hub + "Top/AddGoldBtn");
            Assert.True(Toast(tip));
            Assert.Equal(after, Data.GoldCurrency);
        }
    }
}
