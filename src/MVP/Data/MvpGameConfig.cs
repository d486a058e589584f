/*
 * Holds crop runtime data and the global pricing and grading settings. MvpGameGlobalConfig turns a
 * plant's five attributes into a quality grade: S when any single attribute reaches
 * sLevelThreshold, otherwise a grade chosen from qualityLevels by total score. It then multiplies
 * a base price by that grade's priceMultiplier and floors the result at minPriceProtection.
 */
using UnityEngine;
using Framework.Utils.SingletonTemplate;
using Game;
using Game.Data;

namespace MVP.Data
{
    /// <summary>
    /// 作物数据结构
    /// </summary>
    public class MvpCropData
    {
        public int CropId;
        public int StageIndex;
        public PlantBaseData CropData;
        public PhaseExecutionContext PhaseContext;

        private RofCropsRow _cropRow;
        /// <summary>
        /// Looks the row up by CropId on first read and caches it; a lookup that returns null is
        /// repeated on every access.
        /// </summary>
        public RofCropsRow CropRow
        {
            get
            {
                if (_cropRow == null)
                {
                    _cropRow = RofManagerConfig.Instance.RofCropsTable.GetDataByID(CropId);
                }
                return _cropRow;
            }
        }

        /// <summary>
        /// Fills the row cache directly, so CropRow needs no table lookup; CropData and the
        /// context's plant data come from two separate FromRofCrop calls.
        /// </summary>
        public static MvpCropData CreateByCropRow(RofCropsRow cropsRow)
        {
            return new MvpCropData
            {
                CropId = cropsRow.ID,
                _cropRow = cropsRow,
                StageIndex = 0,
                CropData = PlantBaseData.FromRofCrop(cropsRow),
                PhaseContext = new PhaseExecutionContext(PlantBaseData.FromRofCrop(cropsRow))
            };
        }


    }

    /// <summary>
    /// 评级配置（序列化类，用于Inspector编辑）
    /// </summary>
    [System.Serializable]
    public class QualityConfig
    {
        public EQualityLevel level;             // 评级
        public string displayName;              // 显示名称
        public int minScore;                    // 最小分数
        [Range(0.1f, 10f)]
        public float priceMultiplier;           // 价格倍数
        public Color color;                     // 品质颜色
    }

    /// <summary>
    /// 全局游戏配置（ScriptableObject）
    /// 通过 Resources/mvpConfig/MvpGameGlobalConfig.asset 加载
    /// </summary>
    [CreateAssetMenu(fileName = "MvpGameGlobalConfig", menuName = "MVP/Game Global Config")]
    public class MvpGameGlobalConfig : ScriptableObject
    {
        [Space(5)]
        public int basePriceMultiplier = 1;         // 基础价格倍数
        public int minPriceProtection = 100;        // 最低价格保底

        [Space(20)]
        public QualityConfig[] qualityLevels;       // 评级配置数组

        [Space(10)]
        public int sLevelThreshold = 150;           // S级单维度阈值（≥此值即为S级）

        [Space(20)]
        public int minAttributeValue;               // 最低属性值
        public int maxAttributeValue = 999;         // 最高属性值

        /// <summary>
        /// 添加评级（编辑器方法）
        /// </summary>
        private QualityConfig AddQualityLevel()
        {
            return new QualityConfig
            {
                level = EQualityLevel.D,
                displayName = "D级",
                minScore = 0,
                priceMultiplier = 1f,
                color = Color.gray
            };
        }

        /// <summary>
        /// 计算品质等级
        /// 满足S级条件（单维度≥阈值）即为S级
        /// </summary>
        public EQualityLevel GetQualityLevel(float totalScore, bool hasSAttribute)
        {
            // S级判定：任意属性≥阈值即为S级
            if (hasSAttribute)
            {
                return EQualityLevel.S;
            }

            // 按总分判定A/B/C/D级
            for (int i = qualityLevels.Length - 1; i >= 0; i--)
            {
                // Scans from the last entry backwards and returns the first whose minScore the
                // total reaches, so qualityLevels must be ordered by rising minScore. Example:
                // minScores 0, 200, 350, 500 and a total of 420 skip 500 and return the 350 entry;
                // an empty array or a total below every minScore falls through to D.
                if (totalScore >= qualityLevels[i].minScore)
                {
                    return qualityLevels[i].level;
                }
            }
            return EQualityLevel.D;
        }

        /// <summary>
        /// 根据评级获取配置
        /// </summary>
        public QualityConfig GetQualityConfig(EQualityLevel level)
        {
            foreach (var config in qualityLevels)
            {
                if (config.level == level)
                    return config;
            }
            // When no entry has the requested level, including S if it is not listed, the first
            // entry is returned; an empty array throws IndexOutOfRangeException.
            return qualityLevels[0];  // 默认返回D级
        }

        /// <summary>
        /// 核心方法：计算最终价格（基础价格 × 品质倍率）
        /// </summary>
        public float CalculateFinalPrice(PlantBaseData data, float basePrice)
        {
            // Example: basePrice 500 with a priceMultiplier of 1.5 gives 750; with 0.1 it gives
            // 50, which is rounded and then raised to the default floor of 100. The S check here
            // repeats the one in PlantStrategySystem.CalculatePrice, so both must keep the same
            // threshold rule.
            float finalPrice = basePrice;

            // 获取S级判定
            bool hasSAttribute =
                data.Appearance >= sLevelThreshold ||
                data.Taste >= sLevelThreshold ||
                data.Quality >= sLevelThreshold ||
                data.Storage >= sLevelThreshold ||
                data.Nutrition >= sLevelThreshold;

            // 获取总分
            float totalScore = data.Sum();

            // 获取品质等级
            EQualityLevel qualityLevel = GetQualityLevel(totalScore, hasSAttribute);
            QualityConfig qualityConfig = GetQualityConfig(qualityLevel);

            // 应用品质倍率
            finalPrice *= qualityConfig.priceMultiplier;

            // 最低价格保底
            return Mathf.Max(Mathf.RoundToInt(finalPrice), minPriceProtection);
        }

        /// <summary>
        /// 获取品质显示文本
        /// </summary>
        public string GetQualityDisplayText(EQualityLevel level)
        {
            return GetQualityConfig(level).displayName;
        }

        /// <summary>
        /// 获取品质颜色
        /// </summary>
        public Color GetQualityColor(EQualityLevel level)
        {
            return GetQualityConfig(level).color;
        }
    }
}
