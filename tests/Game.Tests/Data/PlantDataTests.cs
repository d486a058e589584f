/*
 * Checks that crop visuals and growth data line up with the shipped tables, and that plant nodes
 * survive a save and restore. One test walks every crop row through the plant data manager, and
 * one checks the leaf count formula at its bounds. Another saves a two-node hierarchy into
 * PlantNodeData, adds broken entries, and rebuilds it under the render system's plant root. The
 * last feeds a sprite path to a crop node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Framework.Utils.SingletonTemplate;
using Game.CropSystem;
using Game.CropSystem.Components;
using UnityEngine;
using UnityEngine.UI;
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
                // First throws when the config has no Growth stage entry, so a missing stage fails
                // the test just as a missing sprite does.
                Assert.NotNull(config.rootSpriteConfig.stageSprites.First(s => s.stage == E_GrowthStage.Growth).sprite);
                if (config.growthMode == PlantGrowthMode.SingleStem)
                {
                    Assert.Contains(config.rootGrowthPoints, p => p.pointType == GrowthPointType.Branch);
                    Assert.Equal(2, config.leafSpriteConfig.stageSprites.First(s => s.stage == E_GrowthStage.Development).atlas.spriteCount);
                }
            }
            // An id with no crop row returns null rather than throwing.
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
            // Row two shows the configured upper bound capping 40 points at 20. Row three still
            // gives 1 with every factor at zero, which is no more than its one point. Row four
            // gives 0, because the clamp to the points comes last and overrides any minimum.
            Assert.Equal(expected, PlantGrowthConfig.Instance.GetLeafCount(points, mature, health, growth));
        }

        /// <summary>Nodes saved without IDs keep their parent links, and a broken entry in the save does not stop the rebuild.</summary>
        [Fact]
        public void ASavedPlantIsRebuiltWithItsHierarchy()
        {
            var root = new GameObject("Root", typeof(RectTransform)).AddComponent<PlantNode>();
            root.NodeType = PlantNodeType.Root;
            var anchor = new GameObject("BranchPoint_0", typeof(RectTransform)).AddComponent<PlantNode>();
            anchor.transform.SetParent(root.transform, false);
            (anchor.NodeType, anchor.IsGrowthAnchor, anchor.ParentNode) = (PlantNodeType.GrowthPoint, true, root);
            var saved = new List<PlantNodeData>();
            foreach (var node in new[] { root, anchor })
            {
                saved.Add(new PlantNodeData());
                // Init copies the node's state into the record, including the NodeID that the
                // later entry points at as its parent.
                saved[^1].Init(node, node.NodeType);
            }
            saved.Add(null);
            saved.Add(new PlantNodeData { ParentID = saved[0].NodeID }); // no NodeID of its own

            // RestorePlant rebuilds under plantRoot, so plantRoot must be set first.
            // GetComponentsInChildren then returns the nodes in hierarchy order, root first.
            RenderSystem.Instance.plantRoot = new GameObject("PlantRoot", typeof(RectTransform)).transform;
            RenderSystem.Instance.RestorePlant(saved);

            var rebuilt = RenderSystem.Instance.plantRoot.GetComponentsInChildren<PlantNode>();
            // A count of two means neither the null entry nor the id-less entry produced a node.
            Assert.Equal(2, rebuilt.Length);
            Assert.Equal((saved[0].NodeID, PlantNodeType.Root), (rebuilt[0].NodeID, rebuilt[0].NodeType));
            // Both the ParentNode reference and the transform parent must point back at the
            // rebuilt root.
            Assert.Equal(rebuilt[0], rebuilt[1].ParentNode);
            Assert.Equal(rebuilt[0].transform, rebuilt[1].transform.parent);
        }

        /// <summary>A crop node shows the sprite its data names.</summary>
        [Fact]
        public void ACropNodeShowsTheSpriteItsDataNames()
        {
            var entity = new GameObject("Node", typeof(RectTransform), typeof(Image)).AddComponent<CropNodeEntity>();
            foreach (var (field, value) in new (string, object)[] { ("Img", entity.GetComponent<Image>()), ("Rect", entity.transform) })
                typeof(CropNodeEntity).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(entity, value);
            entity.RefreshSkin(new CropNodeData { EntityData = new CropNodeEntityData { SpriteName = "Texture/Plant/tomato_seed.png", Scale = Vector2.one } });
            // The sprite is named after the path's file name, without folder or extension. The ?.
            // turns a missing sprite into a failed equality instead of an exception.
            Assert.Equal("tomato_seed", entity.GetComponent<Image>().sprite?.name);
        }
    }
}
