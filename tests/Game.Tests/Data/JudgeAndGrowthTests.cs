/*
 * Checks three pieces of game data logic. The first is the judge, which turns a plant's five
 * attributes and its crop into a score and a grade. The second is the growth option config, which
 * builds each stage's option menus from the tables. The third is the weighted random pool. The
 * judge and option tests read the live singletons, so their expected values hold only for the
 * shipped tables, while the pool tests build their own pools.
 */
using System.Collections.Generic;
using System.Linq;
using System.RandomPool;
using Game.Data;
using Xunit;
using EType = GrowthOptionConfig.EType;

namespace Game.Tests.Data
{
    public class JudgeAndGrowthTests : EngineTest
    {
        private static JudgeScoreConfig Judge => System.GameConstConfig.Instance.JudgeScoreConfig;

        /// <summary>The shipped weights (1, 1.2, 1, 0.8, 1) and plant factors (crop 1: 1.2) give the score; thresholds S 260, A 200, B 150, C 100.</summary>
        [Theory]
        [InlineData(0, 52, 260, EQualityLevel.S)]
        [InlineData(1, 50, 300, EQualityLevel.S)]
        [InlineData(0, 19, 95, EQualityLevel.D)]
        public void JudgeScoresAndGradesAPlant(int crop, float each, float score, EQualityLevel grade)
        {
            var plant = new PlantBaseData { Appearance = each, Taste = each, Quality = each, Storage = each, Nutrition = each };
            // The weights sum to 5. So 52 each gives 52 × 5 = 260, exactly the S threshold. Crop 1
            // multiplies 50 × 5 by 1.2 to get 300. 19 × 5 = 95 falls below C's 100 and grades D.
            // The 3 is the decimal precision of the float comparison.
            Assert.Equal(score, Judge.GetFinalScore(plant, crop), 3);
            Assert.Equal(grade, Judge.GetQuality(plant, crop));
        }

        /// <summary>Stage 0 of crop 0 offers light, temperature and humidity (columns "3,1,2", "1,3,2", "2,3,1"); past the last stage nothing.</summary>
        [Fact]
        public void GrowthOptionsOfAStageComeFromTheTables()
        {
            var config = SingleScriptableObject<GrowthOptionConfig>.Instance;
            Assert.Equal(new[] { EType.Light, EType.Temperature, EType.Humidity }, config.GetAvailableGrowthTypesForStage(0, 0));
            Assert.Equal(new[] { EType.Light, EType.Gravity, EType.Nutrient }, config.GetAvailableGrowthTypesForStage(0, 1));
            // A stage index with no row gives an empty sequence, not null or an exception.
            Assert.Empty(config.GetAvailableGrowthTypesForStage(0, 3));
            var menu = config.CreateGrowthOptionData(0, 0, EType.Light, 0);
            // The offsets keep the order written in the table column; they are not sorted.
            Assert.Equal(new List<float> { 3, 1, 2 }, menu.OptionsIdOffset);
            Assert.Equal(new[] { "弱光", "日光", "强光" }, menu.GrowthOption.Select(o => o.OptionName));
            Assert.Equal("Texture/Growth/light.png", menu.ImagePath);
            Assert.Equal(new PlantBaseData { Appearance = 6, Taste = 3, Quality = 0, Storage = 9, Nutrition = 0 }, menu.GetPlantPerData());
            // Oxygen is not among stage 0's types, yet a menu is still built. With the last
            // argument left out, it holds the single offset 1.
            Assert.Equal(new List<float> { 1 }, config.CreateGrowthOptionData(0, 0, EType.Oxygen).OptionsIdOffset);
        }

        /// <summary>
        /// Weights 1, 3 and 0 give id 2 an expected 300 of the 400 draws, and the range 250 to 350
        /// allows for sampling noise. Weight 0 must never be drawn. With 2 and 3 passed to
        /// RandomNodes, the only result is id 1, the one id not in that list.
        /// </summary>
        [Fact]
        public void RandomPoolDrawsByWeight()
        {
            var pool = new WeightRandomPool();
            pool.PutNode(1, 1);
            pool.PutNode(2, 3);
            pool.PutNode(3, 0);
            var counts = Enumerable.Range(0, 400).Select(_ => pool.RandomNode()).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
            Assert.InRange(counts[2], 250, 350);
            Assert.False(counts.ContainsKey(3));
            Assert.Equal(new[] { 1 }, pool.RandomNodes(1, new[] { 2, 3 }));
        }

        [Fact]
        public void RandomPoolBuiltFromIdsAndWeightsDrawsThem()
        {
            // Id 1 has weight 0, so the single draw can only be id 2 and the test is
            // deterministic.
            Assert.Equal(2, new WeightRandomPool(new[] { 1, 2 }, new[] { 0, 5 }).RandomNode());
        }
    }
}
