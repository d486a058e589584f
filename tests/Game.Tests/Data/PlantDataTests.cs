using System.Linq;
using Framework.Utils.SingletonTemplate;
using Xunit;

namespace Game.Tests.Data
{
    public class PlantDataTests : EngineTest
    {
        /// <summary>Every crop of the table has its shipped PlantConfig with the part prefabs and sprites its growth mode draws.</summary>
        [Fact]
        public void EachCropHasItsPlantConfig()
        {
            foreach (var crop in RofManagerConfig.Instance.RofCropsTable.GetAllRow())
            {
                var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(crop.ID);
                Assert.NotNull(config.rootPrefab.GetComponent<PlantNode>());
                Assert.NotNull(config.rootSpriteConfig.stageSprites.First(s => s.stage == E_GrowthStage.Growth).sprite);
                if (config.growthMode == PlantGrowthMode.SingleStem)
                {
                    Assert.Contains(config.rootGrowthPoints, p => p.pointType == GrowthPointType.Branch);
                    Assert.Equal(2, config.leafSpriteConfig.stageSprites.First(s => s.stage == E_GrowthStage.Development).atlas.spriteCount);
                }
            }
            Assert.Null(MgrBase<PlantsDataManager>.Instance.GetPlantData(99));
        }

        /// <summary>Counts follow the points, maturity and quality, clamped to the configured range and then to the points there are.</summary>
        [Theory]
        [InlineData(20, 0.5f, 1f, 1f, 16)]
        [InlineData(40, 1f, 1f, 1f, 20)]
        [InlineData(1, 0f, 0f, 0f, 1)]
        [InlineData(0, 1f, 1f, 1f, 0)]
        public void CountsFollowTheGrowthValues(int points, float mature, float health, float growth, int expected)
        {
            Assert.Equal(expected, PlantGrowthConfig.Instance.GetLeafCount(points, mature, health, growth));
        }
    }
}
