/*
 * Defines the Inspector-edited data for plant upgrade strategies. Each strategy has three phases,
 * and each phase lists operation groups that pick target attributes, change them by adding or
 * multiplying a random value within a range, and may apply a critical bonus. Conditional groups
 * join a phase only when the strategy level falls within their inclusive level range.
 * PlantStrategySystem reads the strategy's level bonuses and cost settings when a phase runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MVP.Data
{
    /// <summary>
    /// 目标选择配置
    /// </summary>
    [Serializable]
    public class TargetSelectConfig
    {
        public RandomMode mode;

        /// <summary>
        /// The limit of five matches the five plant attributes; if fewer remain available,
        /// selection takes as many as it can.
        /// </summary>
        [Range(1, 5)]
        public int count = 1;
    }

    /// <summary>
    /// 操作配置
    /// </summary>
    [Serializable]
    public class OperationConfig
    {
        public OperationType type;

        /// <summary>
        /// For Add these bound the amount added; for Multiply they bound the factor, so 1 leaves
        /// the value unchanged; the random type uses the same pair for whichever operation it
        /// picks.
        /// </summary>
        public float valueMin;

        public float valueMax;
    }

    /// <summary>
    /// 修饰器配置（暴击）
    /// </summary>
    [Serializable]
    public class ModifierConfig
    {
        public bool enableCritical;

        [Range(0f, 1f)]
        public float criticalChance;

        /// <summary>
        /// On a critical hit the whole change is scaled by this value: with 2.0 an increase of 10
        /// becomes 20.
        /// </summary>
        [Range(1f, 5f)]
        public float criticalMultiplier = 2.0f;
    }

    /// <summary>
    /// 操作组（一个完整的"选择-操作-暴击"单元）
    /// </summary>
    [Serializable]
    public class OperationGroup
    {
        private string GroupTitle
        {
            get { return "操作组"; }
        }

        public TargetSelectConfig targetSelect = new TargetSelectConfig();

        public OperationConfig operation = new OperationConfig();

        public ModifierConfig modifier = new ModifierConfig();
    }

    /// <summary>
    /// 条件操作组（根据等级提升添加额外效果）
    /// </summary>
    [Serializable]
    public class ConditionalOperationGroup
    {
        /// <summary>
        /// Both ends are inclusive: the default (1, 10) activates the group for levels 1 through
        /// 10.
        /// </summary>
        public Vector2Int levelRange = new Vector2Int(1, 10);

        public OperationGroup operation = new OperationGroup();
    }

    /// <summary>
    /// 阶段配置（包含该阶段内的所有操作）
    /// </summary>
    [Serializable]
    public class StrategyPhaseConfig
    {
        [Space(10)]
        [Tooltip("勾选后，同一阶段的不同操作不会重复选择属性")]
        public bool uniqueTargetsAcrossOperations = true;

        /// <summary>
        /// Scales only the level-based bonuses, which are zero at level 1, so it has no effect
        /// until level 2.
        /// </summary>
        [Range(0.1f, 3.0f)]
        [Tooltip("该阶段升级效果的缩放倍率，1.0为标准，0.5为减半，2.0为加倍")]
        public float upgradeScaleFactor = 1.0f;

        public List<OperationGroup> operations = new List<OperationGroup>();

        public List<ConditionalOperationGroup> conditionalOperations = new List<ConditionalOperationGroup>();

        private OperationGroup CreateDefaultOperation()
        {
            return new OperationGroup
            {
                targetSelect = new TargetSelectConfig
                {
                    mode = RandomMode.RandomEqual,
                    count = 1
                },
                operation = new OperationConfig
                {
                    type = OperationType.Add,
                    valueMin = 10,
                    valueMax = 20
                },
                modifier = new ModifierConfig
                {
                    enableCritical = false
                }
            };
        }
    }

    /// <summary>
    /// 策略配置（ScriptableObject，Inspector编辑）
    /// </summary>
    [CreateAssetMenu(fileName = "NewStrategyConfig", menuName = "MVP/Strategy Config")]
    public class StrategyConfig : ScriptableObject
    {
        [SerializeField]
        private string strategyName;

        public string displayName;

        [TextArea(3, 5)]
        public string description;

        [Space(10)]
        public StrategyPhaseConfig phase1;
        public StrategyPhaseConfig phase2;
        public StrategyPhaseConfig phase3;

        /// <summary>
        /// 所有阶段配置数组
        /// </summary>
        public StrategyPhaseConfig[] phases
        {
            // Builds a new three-element array on each read, in phase order; ApplyStrategyPhase
            // indexes it from zero after subtracting one from its 1-based phase number.
            get { return new[] { phase1, phase2, phase3 }; }
        }

        /// <summary>
        /// 策略名称（属性访问）
        /// </summary>
        public string StrategyName
        {
            get { return strategyName; }
        }

        [Space(10)]
        public int baseCost = 400;

        [Range(1.0f, 3.0f)]
        public float costMultiplier = 1.2f;

        [Space(10)]
        [Range(1, 20)]
        public int maxLevel = 5;

        [Tooltip("每升1级，操作数值增加的固定值")]
        [Range(0, 10)]
        public float levelFixedBonus = 2;

        [Tooltip("每升1级，操作数值增加的百分比（如0.05表示5%）")]
        [Range(0, 0.5f)]
        public float levelPercentBonus = 0.05f;

        /// <summary>
        /// 获取指定阶段的成本
        /// </summary>
        public int GetCost(int phaseIndex = 0)
        {
            // Splits baseCost evenly over the three phases, e.g. 400 / 3 = 133.33, rounded to 133;
            // the phase index does not change the result.
            return Mathf.RoundToInt(baseCost * 1f / phases.Length);
        }

        /// <summary>
        /// 获取阶段配置
        /// </summary>
        public StrategyPhaseConfig GetPhaseConfig(int phaseIndex)
        {
            // An out-of-range index returns the first phase rather than failing.
            if (phaseIndex < 0 || phaseIndex >= phases.Length)
            {
                return phases[0];
            }
            return phases[phaseIndex];
        }
    }
}
