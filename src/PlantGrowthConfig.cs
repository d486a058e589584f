/*
 * An asset of tuning values that turns a plant's maturity, health and growth scores into part
 * sizes and part counts. A size is the average of three interpolations between the part's minimum
 * and maximum, one for each score. A count takes a share of the available growth points: maturity
 * picks a base ratio inside the part's range, health and growth together scale it, and the result
 * is clamped by the part's count limits and then by the point total. The single instance comes
 * from SingleScriptableObject.
 */
using UnityEngine;

/// <summary>
/// 植物成长配置，用于配置不同植物在不同成熟度、健康度、成长度下的表现参数。
/// </summary>
[CreateAssetMenu(fileName = "PlantGrowthConfig")]
public class PlantGrowthConfig : SingleScriptableObject<PlantGrowthConfig>
{
    [Header("最少花朵数量")]
    public int MinFlowerCount = 1;
    [Header("最多花朵数量")]
    public int MaxFlowerCount = 7;

    [Header("最少叶子数量")]
    public int MinLeafCount = 1;
    [Header("最多叶子数量")]
    public int MaxLeafCount = 20;

    [Header("最少果实数量")]
    public int MinFruitCount = 1;
    [Header("最多果实数量")]
    public int MaxFruitCount = 7;

    [Header("最少枝数量")]
    public int MinBranchCount = 3;
    [Header("最多枝数量")]
    public int MaxBranchCount = 10;

    [Header("最小枝尺寸")]
    public float MinBranchSize = 0.6f;
    [Header("最大枝尺寸")]
    public float MaxBranchSize = 1f;

    [Header("最小根的尺寸")]
    public float MinRootSize = 0.75f;
    [Header("最大根的尺寸")]
    public float MaxRootSize = 1f;

    [Header("最小花的尺寸")]
    public float MinFlowerSize = 0.5f;
    [Header("最大花的尺寸")]
    public float MaxFlowerSize = 1f;

    [Header("最小果实尺寸")]
    public float MinFruitSize = 0.5f;
    [Header("最大果实尺寸")]
    public float MaxFruitSize = 1f;

    [Header("最小叶子尺寸")]
    public float MinLeafSize = 0.5f;
    [Header("最大叶子尺寸")]
    public float MaxLeafSize = 1f;

    /// <summary>
    /// The ratios are fractions of the available growth points; mature 0 picks the Min value and
    /// mature 1 the Max.
    /// </summary>
    [Header("叶子占用比例区间（相对叶生长点总数）")]
    [Range(0f, 1f)]
    public float LeafBaseRatioMin = 0.4f;
    [Range(0f, 1f)]
    public float LeafBaseRatioMax = 0.95f;

    [Header("花占用比例区间（相对花生长点总数）")]
    [Range(0f, 1f)]
    public float FlowerBaseRatioMin = 0.2f;
    [Range(0f, 1f)]
    public float FlowerBaseRatioMax = 0.9f;

    [Header("果占用比例区间（相对果实生长点总数）")]
    [Range(0f, 1f)]
    public float FruitBaseRatioMin = 0.2f;
    [Range(0f, 1f)]
    public float FruitBaseRatioMax = 0.9f;

    [Header("枝占用比例区间（相对枝生长点总数）")]
    [Range(0f, 1f)]
    public float BranchBaseRatioMin = 0.3f;
    [Range(0f, 1f)]
    public float BranchBaseRatioMax = 0.8f;

    /// <summary>
    /// This multiplier is applied to the base ratio. Values above 1 can push the share past the
    /// base range, up to the clamp at 1.
    /// </summary>
    [Header("品质修正下限")]
    [Range(0f, 2f)]
    public float QualityMulMin = 0.7f;
    [Header("品质修正上限")]
    [Range(0f, 2f)]
    public float QualityMulMax = 1.2f;

    /// <summary>
    /// 根据植物档案数据，获取根的大小。
    /// </summary>
    public float GetRootSize(float mature, float health, float growth)
    {
        // The five size getters all call GetRangeValue and differ only in the min and max they
        // pass.
        return GetRangeValue(MinRootSize, MaxRootSize, mature, health, growth);
    }

    /// <summary>
    /// 根据植物档案数据，获取花的大小。
    /// </summary>
    public float GetFlowerSize(float mature, float health, float growth)
    {
        return GetRangeValue(MinFlowerSize, MaxFlowerSize, mature, health, growth);
    }

    /// <summary>
    /// 根据植物档案数据，获取果的大小。
    /// </summary>
    public float GetFruitSize(float mature, float health, float growth)
    {
        return GetRangeValue(MinFruitSize, MaxFruitSize, mature, health, growth);
    }

    /// <summary>
    /// 根据植物档案数据，获取叶的大小。
    /// </summary>
    public float GetLeafSize(float mature, float health, float growth)
    {
        return GetRangeValue(MinLeafSize, MaxLeafSize, mature, health, growth);
    }

    /// <summary>
    /// 根据植物档案数据，获取枝的大小。
    /// </summary>
    public float GetBranchSize(float mature, float health, float growth)
    {
        return GetRangeValue(MinBranchSize, MaxBranchSize, mature, health, growth);
    }

    /// <summary>
    /// 获取相应的尺寸
    /// </summary>
    public float GetRangeValue(float min, float max, float mature, float health, float growth)
    {
        // Mathf.Lerp clamps each score to 0..1, so the average stays between min and max when min
        // is not above max. Example: min 0.5, max 1 and scores 1, 0 and 0.5 give 1 + 0.5 + 0.75 =
        // 2.25, and 2.25 divided by 3 is 0.75.
        return Mathf.Max(0, Mathf.Lerp(min, max, mature)
                             + Mathf.Lerp(min, max, health)
                             + Mathf.Lerp(min, max, growth)) / 3;
    }
    /// <summary>
    /// 通用计数计算：返回本次要生成的数量
    /// </summary>
    private int GetCountByPoints(int totalPoints, float baseRatioMin, float baseRatioMax, float mature, float health, float growth, int minCount, int maxCount)
    {
        // With no points nothing is grown, even when minCount is above zero.
        if (totalPoints <= 0)
        {
            return 0;
        }
        // 成熟度 → 结构度：决定“蓬松”还是“精炼”，作为基础比例区间
        float matureForStructure = Mathf.Lerp(baseRatioMin, baseRatioMax, Mathf.Clamp01(mature));

        // 健康度 + 活力(成长度) → 质量度：决定在相同结构下是“稀疏好看”还是“乱糟糟”
        var quality = Mathf.Clamp01((health + growth) * 0.5f);
        // With the default 0.7 to 1.2 range, health 1 and growth 1 give 1.2, and both at 0 give
        // 0.7.
        var qualityMul = Mathf.Lerp(QualityMulMin, QualityMulMax, quality);

        // 最终比例（0~1）=身体状态大框架（成熟度，在区间内插值）×写实细节（健康+活力修正）
        float ratio = matureForStructure * qualityMul;
        // This clamp is needed because a multiplier above 1 can take the ratio past 1; for
        // example, 0.95 × 1.2 = 1.14 becomes 1.
        ratio = Mathf.Clamp01(ratio);

        // Example with the leaf defaults: 10 points and mature 0.5 give a base of 0.675, full
        // health and growth give 1.2, the ratio is 0.81, and the count is 8.
        int count = Mathf.RoundToInt(totalPoints * ratio);

        // 按控制范围再次收紧
        count = Mathf.Clamp(count, minCount, maxCount);

        // 不超过生长点上限
        count = Mathf.Clamp(count, 0, totalPoints);

        // The point-total clamp comes last, so it overrides minCount: 2 branch points with
        // MinBranchCount 3 yield 2.
        return count;
    }
    /// <summary>
    /// 根据植物档案数据，获取叶子的数量。
    /// </summary>
    public int GetLeafCount(int totalLeafPoints, float mature, float health, float growth)
    {
        // Each count getter pairs a part's ratio range with its own count limits.
        return GetCountByPoints(totalLeafPoints, LeafBaseRatioMin, LeafBaseRatioMax, mature, health, growth, MinLeafCount, MaxLeafCount);
    }
    /// <summary>
    /// 根据植物档案数据，获取花朵的数量。
    /// </summary>
    public int GetFlowerCount(int totalFlowerPoints, float mature, float health, float growth)
    {
        return GetCountByPoints(totalFlowerPoints, FlowerBaseRatioMin, FlowerBaseRatioMax, mature, health, growth, MinFlowerCount, MaxFlowerCount);
    }

    /// <summary>
    /// 根据植物档案数据，获取果实的数量。
    /// </summary>
    public int GetFruitCount(int totalFruitPoints, float mature, float health, float growth)
    {
        return GetCountByPoints(totalFruitPoints, FruitBaseRatioMin, FruitBaseRatioMax, mature, health, growth, MinFruitCount, MaxFruitCount);
    }

    /// <summary>
    /// 根据植物档案数据，获取枝的数量。
    /// </summary>
    public int GetBranchCount(int totalBranchPoints, float mature, float health, float growth)
    {
        return GetCountByPoints(totalBranchPoints, BranchBaseRatioMin, BranchBaseRatioMax, mature, health, growth, MinBranchCount, MaxBranchCount);
    }

    /// <summary>
    /// 原接口：返回最少花朵数量。
    /// </summary>
    public int GetFlowerNumber(float mature, float health, float growth)
    {
        return MinFlowerCount;
    }
    /// <summary>
    /// 原接口：返回最少果实数量。
    /// </summary>
    public int GetFruitNumber(float mature, float health, float growth)
    {
        return MinFruitCount;
    }

    /// <summary>
    /// 原接口：返回最少叶子数量。
    /// </summary>
    public int GetLeafNumber(float mature, float health, float growth)
    {
        return MinLeafCount;
    }

    /// <summary>
    /// 原接口：返回最少枝数量。
    /// </summary>
    public int GetBranchNumber(float mature, float health, float growth)
    {
        return MinBranchCount;
    }
}
