/*
 * Defines a plant's node kinds and the authored assets used to build it: a prefab and a per-stage
 * sprite config for each node type, plus the growth points where child nodes attach. Roots share
 * one growth point list, while branch growth points are grouped per sprite variant, so a branch's
 * VariantIndex chooses which list applies. GetGrowthPointForChild turns a parent node and a point
 * index into one GrowthPointData, and returns null for any out-of-range index or for parents that
 * are neither Root nor Branch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D; // 引入SpriteAtlas命名空间

public enum PlantNodeType
{
    Seed,   // 种子
    Root, // 根
    Branch,  // 枝
    Leaf,   // 叶
    Flower,     // 花
    Fruit,   // 果实
    GrowthPoint // 生长点挂点
}

[System.Serializable]
public class GrowthPointData
{
    public string pointName;       // 生长点的名字 (用于调试)
    public Vector2 localPosition;  // 生长点相对于拥有此变体的父节点的位置
    public float rotation;         // 生长点的旋转角度
    public GrowthPointType pointType; // 這個生长点被激活后产生的子节点类型
    /// <summary>
    /// Used for weighted random selection, so a higher value is picked more often.
    /// </summary>
    public int weight = 1;         // 用于加权随机抽选的权重, 值越高, 被选中的概率越大
}

// 为单个Sprite或Atlas添加生长点的包装类
[System.Serializable]
public class BranchGrowthPointsVariant
{
    public string branchSpriteName; // 这个变体对应的Sprite名字
    public List<GrowthPointData> growthPoints = new List<GrowthPointData>(); // 这个变体对应的生长点列表
}

// 配置整个植物的资源和规则
[CreateAssetMenu(fileName = "PlantConfig")]
public class PlantConfig : ScriptableObject
{
    [Header("基础信息")]
    public int plantID;
    public PlantGrowthMode growthMode;
    public FruitGenerateMode fruitMode;

    [Header("核心预制体引用")]
    public GameObject seedPrefab;
    public GameObject rootPrefab;
    public GameObject branchPrefab;
    public GameObject leafPrefab;
    public GameObject flowerPrefab;
    public GameObject fruitPrefab;

    // 子节点信息 (从轴父节点获取)
    public GrowthPointData GetGrowthPointForChild(PlantConfig plantConfig, PlantNode parentNode, int growthPointIndex, GrowthPointType targetType)
    {
        // A null config, a null parent or a negative index gives null instead of throwing.
        if (plantConfig == null || parentNode == null || growthPointIndex < 0) return null;

        // The lookups read the plantConfig argument, not this asset's own lists.
        if (parentNode.NodeType == PlantNodeType.Root)
        {
            var points = plantConfig.rootGrowthPoints;
            if (points == null || growthPointIndex >= points.Count) return null;

            return points[growthPointIndex];
        }
        else if (parentNode.NodeType == PlantNodeType.Branch)
        {
            // 获取父枝条使用的变体索引
            int variantIndex = parentNode.VariantIndex;

            // 从配置中查找匹配的变体
            if (plantConfig.branchGrowthPointVariants == null || variantIndex < 0 || variantIndex >= plantConfig.branchGrowthPointVariants.Count) return null;

            // For example, a branch with VariantIndex 2 and growthPointIndex 0 gets
            // branchGrowthPointVariants[2].growthPoints[0]; with only two variants, the range
            // check above returns null.
            var variant = plantConfig.branchGrowthPointVariants[variantIndex];
            if (variant.growthPoints == null || growthPointIndex >= variant.growthPoints.Count) return null;

            return variant.growthPoints[growthPointIndex];
        }
        // Seed, Leaf, Flower, Fruit and GrowthPoint parents have no growth point lists here.
        return null;
    }

    [Header("Sprite资源配置")]
    public PrefabSpriteConfig seedSpriteConfig = new PrefabSpriteConfig();
    public PrefabSpriteConfig rootSpriteConfig = new PrefabSpriteConfig();
    public PrefabSpriteConfig branchSpriteConfig = new PrefabSpriteConfig();
    public PrefabSpriteConfig leafSpriteConfig = new PrefabSpriteConfig();
    public PrefabSpriteConfig flowerSpriteConfig = new PrefabSpriteConfig();
    public PrefabSpriteConfig fruitSpriteConfig = new PrefabSpriteConfig();

    [Header("生长点配置")]
    [Tooltip("根上的生长点 (例如，从根部长出枝)")]
    public List<GrowthPointData> rootGrowthPoints = new List<GrowthPointData>();

    /// <summary>
    /// A branch node's VariantIndex indexes this list, so the order must match the variant indices
    /// given to branches.
    /// </summary>
    [Tooltip("枝上的生长点 (按Sprite变体分组)")]
    public List<BranchGrowthPointsVariant> branchGrowthPointVariants = new List<BranchGrowthPointsVariant>();
}
