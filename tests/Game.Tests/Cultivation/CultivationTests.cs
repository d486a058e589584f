/*
 * End-to-end checks of the cultivation loop, driven through the UI as a player would. Each test
 * calls StartGame, presses buttons by name under CanvasGroup and waits with Run for the given
 * seconds, then checks the account data, the open views, the shown texts and the saved JSON. A
 * crop is planted from the archive panel, grown one stage at a time in the cultivate panel through
 * a timed loading transition, then sent to assessment, evaluated and settled; settling pays the
 * score and adds a history record. The asserts imply a start of 1000 gold. Panels and animations
 * finish only after enough waiting, so the order and the lengths of the Run calls matter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework.Asset;
using Framework.UI;
using Framework.Utils.SingletonTemplate;
using Game.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Views.Cultivate;
using Xunit;

namespace Game.Tests.Cultivation
{
    /// <summary>Seed archive, cultivation stages and the finished plant's assessment, from the home screen.</summary>
    public class CultivationTests : EngineTest
    {
        /// <summary>
        /// Read anew on each use, so asserts always see the account's current data, including a
        /// CultivateData that becomes null once a plant is settled.
        /// </summary>
        private static AccountGameData Data => Account.Instance.AccountGameData;

        /// <summary>
        /// Paths are relative to the canvas under CanvasGroup, such as "HomePanel/PlantRoot"; a
        /// missing step makes Find return null, and the next member access throws.
        /// </summary>
        private static Transform View(string path) => GameObject.Find("CanvasGroup/Canvas").transform.Find(path);

        private static string Text(string path) => View(path).GetComponent<TMP_Text>().text;

        private static bool IsOpen(string view) => UIManager.Instance.IsOpenedView(view);

        /// <summary>Presses the n-th active button of that name, in hierarchy order.</summary>
        private static void Click(string name, int n = 0) =>
            GameObject.Find("CanvasGroup").GetComponentsInChildren<Button>().Where(b => b.name == name).ElementAt(n).OnPointerClick(null);

        /// <summary>
        /// The save file is named by the account's LocalId under the test's SaveFolder; asserts
        /// search its JSON text for exact fragments such as "CurrCropId":1, so they rely on the
        /// serializer's compact output.
        /// </summary>
        private string SavedGame => File.ReadAllText(Path.Combine(SaveFolder, $"AccountGameData_{Account.Instance.LocalId}.json"));

        /// <summary>
        /// Cells come in hierarchy order, so index 0 is crop 0, the starter, and index 1 is the
        /// lettuce, as the first test's names and prefab show.
        /// </summary>
        private static GrowthItem[] Cells => View("ArchivePanel").GetComponentsInChildren<GrowthItem>();

        /// <summary>Sets the gold to the given amount through the gold event.</summary>
        private static void SetGold(long gold) => System.EventManager.Instance.SendEvent(10004, (int)(gold - Data.GoldCurrency));

        /// <summary>Plants the free starter crop 0 (100 gold) from the archive.</summary>
        private static void PlantStarter()
        {
            // SeedBtn opens the archive with crop 0 already chosen, so SubBtn plants it without a
            // SelectBtn press; each half second lets a panel finish opening or closing.
            Click("SeedBtn");
            Run(0.5f);
            Click("SubBtn");
            Run(0.5f);
        }

        [Fact]
        public void Archive_UnlocksALockedCropForItsCost_ThenPlantsItForItsBaseCost()
        {
            StartGame();
            Click("SeedBtn");
            Run(0.5f);
            // Only the lettuce starts locked, and crop 0 is already in UnlockSeedList.
            Assert.Equal(new[] { "番茄", "生菜" }, Cells.Select(c => c.name.text));
            Assert.Equal((false, true), (Cells[0].locked.gameObject.activeSelf, Cells[1].locked.gameObject.activeSelf));

            // The first active UnlockBtn belongs to the lettuce; pressing it only asks, and the
            // gold moves on ConfirmBtn: 1000 - 500 = 500.
            Click("UnlockBtn");
            Assert.Equal("是否需要500金币解锁该种子喵？", Text("CommonTipPanel/Bg/Content"));
            Click("ConfirmBtn");
            Assert.Equal(500, Data.GoldCurrency);
            Assert.Contains(1, Data.UnlockSeedList);
            Assert.False(Cells[1].locked.gameObject.activeSelf);

            // Index 1 is the lettuce's SelectBtn; planting costs its base 200, so 500 - 200 = 300,
            // and TotalCost starts at that base.
            Click("SelectBtn", 1);
            Assert.NotNull(Cells[1].transform.Find("ChoiceImage")); // the marker moves under the chosen cell
            Click("SubBtn");
            Run(0.5f);
            Assert.False(IsOpen("ArchivePanel"));
            Assert.Equal(300, Data.GoldCurrency);
            Assert.Equal((1, 0, 200), (Data.CultivateData.CurrCropId, Data.CultivateData.CurrentStageIndex, Data.CultivateData.TotalCost));
            Assert.Equal("Lettuce_1_Seedling", View("HomePanel/PlantRoot").GetChild(0).name);
            Assert.Contains("\"UnlockSeedList\":[0,1]", SavedGame);
            Assert.Contains("\"CurrCropId\":1", SavedGame);
            Assert.Equal("300", Text("HomePanel/Top/Money"));
        }

        [Theory]
        [InlineData("UnlockBtn", "金币不够解锁该种子喵")]
        [InlineData("SubBtn", "金钱不足喵~")]
        public void Archive_RefusesAnUnlockOrAPlantingThatTheGoldDoesNotCover(string button, string tip)
        {
            StartGame();
            // 99 gold is below both the 500 unlock and the 100 planting cost; from the starting
            // 1000, SetGold sends 99 - 1000 = -901 through the gold event.
            SetGold(99);
            Click("SeedBtn");
            Run(0.5f);
            Click(button);
            Assert.Equal(tip, Text("CommonTipPanel/Bg/Content"));
            // Confirming only closes the tip: gold, unlocks and the missing plant stay as they
            // were, and the archive stays open.
            Click("ConfirmBtn");
            Assert.Equal(99, Data.GoldCurrency);
            Assert.Equal(new[] { 0 }, Data.UnlockSeedList);
            Assert.Null(Data.CultivateData);
            Assert.True(IsOpen("ArchivePanel"));
        }

        [Fact]
        public void Archive_ShowsEachCropsHistory_CountBarAndAverages()
        {
            StartGame();
            PlantHistoryData Entry(EQualityLevel level, int lost, int gained, int explored, bool best, bool leastLost)
            {
                var entry = new PlantHistoryData();
                entry.Init(level, lost, gained, explored, best, leastLost);
                return entry;
            }
            // Crop 0 gets two records: a B run with 30 lost, 10 gained and count 2, flagged least
            // lost, and an A run with 50 lost, 5 gained and count 5, flagged best.
            Data.PlantHistoryDataDict["0"] = new List<PlantHistoryData> { Entry(EQualityLevel.B, 30, 10, 2, false, true), Entry(EQualityLevel.A, 50, 5, 5, true, false) };
            Click("SeedBtn");
            Run(0.5f);

            Assert.Equal("3", Text("ArchivePanel/Body/RecordTimes")); // two records, shown plus one
            Assert.Equal(("5", 292f), (Cells[0].times.text, Cells[0].progress.rectTransform.sizeDelta.x)); // 584 / 10 * 5
            // The lettuce has no records, so it shows 0 and an empty bar.
            Assert.Equal(("0", 0f), (Cells[1].times.text, Cells[1].progress.rectTransform.sizeDelta.x));
            // A crop with records shows Info: A and 30 match the records flagged best and least
            // lost, and 7 is the gains (10 + 5) / 2 = 7.5 cut to a whole number.
            Click("SelectBtn", 0);
            Assert.False(View("ArchivePanel/Body/LostInfo").gameObject.activeSelf);
            Assert.Equal(("A", "30", "7"), (Text("ArchivePanel/Body/Info/Level"), Text("ArchivePanel/Body/Info/Cost"), Text("ArchivePanel/Body/Info/Agv")));
            // The lettuce is locked and has no records, so it shows LostInfo in place of Info.
            Click("SelectBtn", 1);
            Assert.True(View("ArchivePanel/Body/LostInfo").gameObject.activeSelf);
            Assert.False(View("ArchivePanel/Body/Info").gameObject.activeSelf);
        }

        [Fact]
        public void Cultivation_PaysForThePickedOptions_PlaysTheTransition_AndGrowsThePlantAStage()
        {
            StartGame();
            // The starter is planted: 1000 - 100 = 900 gold, TotalCost 100, stage 0.
            PlantStarter();
            // While the plant is still growing, ArchiveBtn opens the CultivatePanel.
            Click("ArchiveBtn");
            Run(0.5f);
            var banners = View("CultivatePanel").GetComponentsInChildren<ActiveBanner>();
            Assert.Equal(new[] { "光照", "温度", "湿度" }, banners.Select(b => b.table.text));
            // Options are counted across all the banners in hierarchy order, so these three
            // indices take one option from each banner.
            Click("Option(Clone)", 1); // 日光 40
            Click("Option(Clone)", 3); // 低温 20
            Click("Option(Clone)", 8); // 潮湿 60
            // The cost shows 40 + 20 + 60 = 120 before anything is paid, and the plant model is
            // still the seed.
            Assert.Equal("120", Text("CultivatePanel/Body/Cost"));
            Assert.Equal("Seed_0", View("HomePanel/PlantRoot").GetChild(0).name);

            // Next pays at once, 900 - 120 = 780, and swaps the panel for the loading transition.
            Click("NextBtn");
            Assert.Equal(780, Data.GoldCurrency);
            Assert.False(IsOpen("CultivatePanel"));
            Assert.True(IsOpen("CultivateLoadingPanel"));
            Run(1f); // the capsule has flown in and the ring fills
            var capsule = (RectTransform)View("CultivateLoadingPanel/Stage/Capsule");
            Assert.Equal(Vector2.zero, capsule.anchoredPosition);
            Assert.InRange(View("CultivateLoadingPanel/Stage/Capsule/Ring").GetComponent<Image>().fillAmount, 0.01f, 0.99f);
            // The stage does not advance during the transition; it changes only once the loading
            // panel has closed.
            Assert.Equal(0, Data.CultivateData.CurrentStageIndex);

            // Six seconds in all are past the end of the transition: stage 1, TotalCost 100 + 120
            // = 220, one log key and one compatibility per factor, and the model grown to its
            // root.
            Run(5f);
            Assert.False(IsOpen("CultivateLoadingPanel"));
            var plant = Data.CultivateData;
            Assert.Equal((1, 220), (plant.CurrentStageIndex, plant.TotalCost));
            Assert.Equal(new[] { GrowthOptionConfig.EType.Light, GrowthOptionConfig.EType.Gravity, GrowthOptionConfig.EType.Nutrient }, plant.GrowthOptionLog.Keys);
            Assert.Equal(3, plant.compatibilities.Count);
            Assert.Equal("Root_0", View("HomePanel/PlantRoot").GetChild(0).name);
            Assert.Contains("\"CurrentStageIndex\":1", SavedGame);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Cultivation_ShakesUntilEveryFactorIsPicked_AndRefusesWhatTheGoldDoesNotCover(bool allPicked)
        {
            StartGame();
            PlantStarter();
            Click("ArchiveBtn");
            Run(0.5f);
            // Picks 0 and 3 leave the third banner empty; with allPicked, pick 6 completes the
            // set, and SetGold leaves one gold too few for it.
            Click("Option(Clone)", 0);
            Click("Option(Clone)", 3);
            if (allPicked)
            {
                Click("Option(Clone)", 6);
                SetGold(59); // the picks cost 60
            }
            // The gold before Next, to show that neither refusal pays anything.
            long gold = Data.GoldCurrency;
            var banners = View("CultivatePanel/Body/Banners");
            var rest = banners.localPosition;

            // After 0.1 s a missing pick shows as banners moved off their rest place by the shake;
            // the gold refusal leaves them still and opens the tip instead.
            Click("NextBtn");
            Run(0.1f);
            Assert.Equal(allPicked, banners.localPosition == rest);
            Assert.Equal(allPicked, IsOpen("CommonTipPanel"));
            if (allPicked)
            {
                Assert.Equal("当前金币不足喵~", Text("CommonTipPanel/Bg/Content"));
                Click("ConfirmBtn");
                Assert.False(IsOpen("CommonTipPanel"));
            }
            // By 0.4 s any shake has ended; the stage, TotalCost 100 and the open panel show that
            // nothing advanced.
            Run(0.3f);
            Assert.Equal(rest, banners.localPosition);
            Assert.Equal((gold, 0, 100), (Data.GoldCurrency, Data.CultivateData.CurrentStageIndex, Data.CultivateData.TotalCost));
            Assert.True(IsOpen("CultivatePanel"));
            Assert.False(IsOpen("CultivateLoadingPanel"));
        }

        [Fact]
        public void CultivatePanel_WithoutAPlantClosesAtOnce()
        {
            StartGame();
            // With no CultivateData the panel does not stay open and logs its failure.
            UIManager.Instance.OpenView("CultivatePanel");
            Assert.False(IsOpen("CultivatePanel"));
            Assert.Contains(Logs, l => l.Contains("[CultivatePanel] 打开失败"));
        }

        /// <summary>Plants the starter and grows it through its three stages, three option picks a stage.</summary>
        private static void GrowStarter(params int[] picks)
        {
            PlantStarter();
            for (int stage = 0; stage < 3; stage++)
            {
                // Each stage opens the CultivatePanel, takes picks[stage * 3] to picks[stage * 3 +
                // 2], one option per banner, and pays with Next.
                Click("ArchiveBtn");
                Run(0.5f);
                for (int i = 0; i < 3; i++) Click("Option(Clone)", picks[stage * 3 + i]);
                Click("NextBtn");
                // Seven seconds outlasts the transition, which the stage test shows is over within
                // six.
                Run(7f);
            }
        }

        /// <summary>
        /// With these picks, per stage 1 3 8, 0 4 8 and 2 4 6, the finished starter grades B,
        /// scores 173 and costs 460 in all.
        /// </summary>
        private static readonly int[] Picks = { 1, 3, 8, 0, 4, 8, 2, 4, 6 };

        [Fact]
        public void FinishedPlant_IsAssessedAndEvaluated_ThenSettledBackHomeWithTheRunEndedAndTheScorePaid()
        {
            StartGame();
            GrowStarter(Picks);
            // Past its final stage, the plant makes SeedBtn ask to send it for assessment instead
            // of opening the archive.
            Assert.True(Data.CultivateData.HasFinalStage());
            Click("SeedBtn");
            Assert.Equal("当前植物已经培养完成，是否送往科研中心评定？！", Text("CommonTipPanel/Bg/Content"));
            Click("ConfirmBtn");
            Assert.True(IsOpen("AssessmentLoadingPanel"));

            // At 1.25 s the bar is about half full with no tip up yet; by 2.65 s it is full and
            // the arrival tip is shown.
            var fill = View("AssessmentLoadingPanel/Bar/Fill").GetComponent<Image>();
            Run(1.25f);
            Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
            Assert.False(IsOpen("CommonTipPanel"));
            Run(1.4f);
            Assert.Equal(1f, fill.fillAmount);
            Assert.StartsWith("植物已经安全的到达评定中心", Text("CommonTipPanel/Bg/Content"));
            // The gold before confirming, to show that the score of 173 is paid by this confirm.
            long gold = Data.GoldCurrency;
            Click("ConfirmBtn");
            Assert.False(IsOpen("AssessmentLoadingPanel"));
            Assert.Equal(("B", "173"), (Text("EvaluationPendingPanel/Grade"), Text("EvaluationPendingPanel/Score")));
            Assert.Equal(new[] { "美食家 147\n还不错，有进步空间。", "设计师 165\n中规中矩。", "营养师 138\n营养一般。" },
                new[] { 1, 2, 3 }.Select(i => Text($"EvaluationPendingPanel/Judges/Judge{i}/Text")));
            Assert.Equal(gold + 173, Data.GoldCurrency);
            // Settling also ends the run: CultivateData is cleared and the save holds getMoney
            // 173.
            Assert.Null(Data.CultivateData);
            Assert.Contains("\"getMoney\":173", SavedGame);
            // The old plant model is gone from PlantRoot only after a short further Run.
            Run(0.1f);
            Assert.Equal(0, View("HomePanel/PlantRoot").childCount);

            // Next swaps the evaluation for the settlement panel, and GetBtn closes that.
            Click("NextBtn");
            Assert.Equal((false, true), (IsOpen("EvaluationPendingPanel"), IsOpen("SettlementPanel")));
            Click("GetBtn");
            Assert.False(IsOpen("SettlementPanel"));
            // The archive now shows the new record for crop 0: count 1, grade B, cost 460 and gain
            // 173.
            Click("SeedBtn");
            Run(0.5f);
            Click("SelectBtn", 0);
            Assert.Equal(("1", "B", "460", "173"), (Cells[0].times.text, Text("ArchivePanel/Body/Info/Level"), Text("ArchivePanel/Body/Info/Cost"), Text("ArchivePanel/Body/Info/Agv")));
        }

        [Fact]
        public void EvaluatedRuns_FlagOneBestGradeAndOneLeastCostRecordOfTheCrop_TheEarlierOnATie()
        {
            StartGame();
            foreach (var lastPicks in new[] { new[] { 2, 4, 6 }, new[] { 0, 4, 7 } }) // both grade B; the second costs 20 less
            {
                // Both runs share the first two stages' picks and differ only in the last stage.
                GrowStarter(Picks.Take(6).Concat(lastPicks).ToArray());
                Click("SeedBtn");
                Click("ConfirmBtn");
                // Three seconds covers the assessment bar; the two confirms then close the arrival
                // tip and the evaluation, and GetBtn settles the run as in the full test.
                Run(3f);
                Click("ConfirmBtn");
                Click("NextBtn");
                Click("GetBtn");
            }
            // Both runs grade B, so the best flag stays on the first; the second's 440 is the
            // lower cost, so it alone takes the least-cost flag, with gain 183 and count 2.
            Assert.Equal(new[] { (EQualityLevel.B, 460, 173, 1, true, false), (EQualityLevel.B, 440, 183, 2, false, true) },
                Data.PlantHistoryDataDict["0"].Select(h => (h.qualityLevel, h.lostMoney, h.getMoney, h.exploreCount, h.isMaxQuality, h.isMinLostMoney)));
        }

        [Fact]
        public void ArchiveButton_AppliesTheCropsExtOffsetOnlyWhenTheAssessmentIsConfirmed()
        {
            StartGame();
            // Unlocks and plants the lettuce as the first test does.
            Click("SeedBtn");
            Run(0.5f);
            Click("UnlockBtn");
            Click("ConfirmBtn");
            Click("SelectBtn", 1);
            Click("SubBtn");
            Run(0.5f);
            Data.CultivateData.CurrentStageIndex = 3; // past the last stage of the lettuce, whose ExtOffset doubles the quality
            float quality = Data.CultivateData.plantBaseData.Quality;
            // With the plant past its last stage, ArchiveBtn only asks for the assessment, and the
            // quality stays as it was while the tip is up.
            Click("ArchiveBtn");
            Assert.Equal(quality, Data.CultivateData.plantBaseData.Quality);
            // Confirming applies the offset, doubling the quality, and opens the assessment
            // loading.
            Click("ConfirmBtn");
            Assert.Equal(quality * 2, Data.CultivateData.plantBaseData.Quality);
            Assert.True(IsOpen("AssessmentLoadingPanel"));
        }

        /// <summary>A banner set up again with nothing picked keeps its markers, and the next pick puts them under the chosen option.</summary>
        [Fact]
        public void ABannerSetUpAgainWithoutASelection_KeepsItsMarkersForTheNextPick()
        {
            StartGame();
            PlantStarter();
            Click("ArchiveBtn");
            Run(0.5f);
            var banner = View("CultivatePanel").GetComponentsInChildren<ActiveBanner>()[0];
            Click("Option(Clone)", 1);
            // Init with data made from (0, 0, MenuType) rebuilds the first banner's toggles with
            // nothing picked.
            banner.Init(GrowthOptionConfig.Instance.CreateGrowthOptionData(0, 0, banner.MenuType));
            Run(0.1f); // the old toggles are gone
            // Option 0 is now the first new toggle of this first banner.
            Click("Option(Clone)", 0);
            Assert.True(banner.ChoiceImage != null && banner.selectNutient != null);
            Assert.Equal(banner.GetComponentsInChildren<ActiveBannerMenuToggle>()[0].transform, banner.ChoiceImage.parent);
        }

        /// <summary>The tomato grown stage by stage as a crop of more stages: every stage between the seedling and the fruit grows the plant, and no flower point takes a second flower.</summary>
        [Theory]
        [InlineData(5, 3)] // maturity 0.4, 0.6 and 0.8, the step before the fruit
        [InlineData(10, 7)] // 0.2 to 0.8; 0.9 counts as ripe
        public void EveryGrowthStageGrowsThePlant_WithOneFlowerAPointAtMost(int stages, int growthStages)
        {
            StartGame();
            PlantStarter();
            // The tomato row's StageCount is set through reflection to stretch the crop to 5 or 10
            // stages.
            typeof(RofCropsRow).GetProperty(nameof(RofCropsRow.StageCount)).SetValue(RofManagerConfig.Instance.RofCropsTable.GetDataByID(0), stages);
            // Each stage index from 1 to stages - 1 is set in turn and the plant is regenerated
            // from it, so the model grows step by step.
            for (int stage = 1; stage < stages; stage++)
            {
                Data.CultivateData.CurrentStageIndex = stage;
                Data.CultivateData.GeneratePlantByMaturity();
            }
            // Each growth stage logs one entry when entered, so the count of entries must equal
            // growthStages.
            Assert.Equal(growthStages, Logs.Count(l => l.Contains("[GrowthingStage] 进入")));
            var flowerPoints = View("HomePanel/PlantRoot").GetComponentsInChildren<PlantNode>().Where(n => n.name.StartsWith("FlowerPoint")).ToList();
            Assert.NotEmpty(flowerPoints);
            Assert.All(flowerPoints, p => Assert.InRange(p.GetComponentsInChildren<PlantNode>().Count(n => n.NodeType == PlantNodeType.Flower), 0, 1));
        }

        /// <summary>Without fruit points the ripe tomato turns its flowers into fruit; each saves the atlas place of the fruit sprite it shows.</summary>
        [Fact]
        public void FruitInPlaceOfFlowers_SavesTheAtlasIndexOfItsSprite()
        {
            StartGame();
            PlantStarter();
            // The plant config is a shared loaded asset, so these edits last until the finally
            // block unloads it.
            var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(0);
            try
            {
                // With every fruit growth point removed from the root and from each branch
                // variant, only flowers can turn into fruit.
                config.rootGrowthPoints.RemoveAll(p => p.pointType == GrowthPointType.Fruit);
                config.branchGrowthPointVariants.ForEach(v => v.growthPoints.RemoveAll(p => p.pointType == GrowthPointType.Fruit));
                var fruits = new List<PlantNodeData>();
                for (int run = 0; run < 10; run++) // two fruit sprites, picked at random
                {
                    for (int stage = 1; stage <= 3; stage++)
                    {
                        Data.CultivateData.CurrentStageIndex = stage;
                        Data.CultivateData.GeneratePlantByMaturity();
                    }
                    // PlantSkinDataProcess builds node data from the grown plant, and its fruit
                    // entries carry both SpriteName and SpriteIndex.
                    Data.CultivateData.PlantSkinDataProcess();
                    fruits.AddRange(Data.CultivateData.PlantSkinData.PlantNodeDataList.Where(n => n.NodeType == PlantNodeType.Fruit));
                }
                Assert.NotEmpty(fruits);
                // Each fruit's name must end in its own SpriteIndex, so the saved index points to
                // the sprite that the fruit shows.
                Assert.All(fruits, f => Assert.Equal($"tomato_fruit_{f.SpriteIndex}", f.SpriteName));
            }
            finally
            {
                MgrBase<AssetManager>.Instance.UnLoadAssets("Config/CropConfig"); // the next load reads the shipped config again
            }
        }
    }
}
