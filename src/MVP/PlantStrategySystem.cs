/*
 * Runs plant upgrade strategies and prices plants. Configurations load lazily from Resources on
 * creation or on the first public call, and strategies are keyed by upper-cased name so lookups
 * ignore case. ApplyStrategyPhase resolves a 1-based phase and merges its unconditional and
 * level-matched operation groups. For each group it picks attributes by weighted random choice,
 * applies a level-scaled add or multiply roll and an optional critical bonus, clamps to the global
 * range and writes back into the context, returning a text log of the changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MVP.Data;
using Framework.Utils.SingletonTemplate;
using Game.Data;
using Framework.Utils.Extend;

namespace MVP
{
    /// <summary>
    /// 植物升级策略系统
    /// 管理策略配置、计算升级效果、返回格式化的执行结果
    /// </summary>
    public class PlantStrategySystem : MgrBase<PlantStrategySystem>
    {
        [Header("配置引用")]
        private StrategyConfig[] strategyConfigs;
        private MvpGameGlobalConfig globalConfig;

        // 策略缓存字典（运行时转换的数据）
        private Dictionary<string, StrategyConfig> _strategyDict;
        /// <summary>
        /// Set by Initialize; EnsureInitialized checks it so that public methods can trigger
        /// loading on first use.
        /// </summary>
        private bool _isInitialized = false;

        #region 初始化

        protected override void OnCreateMgr()
        {
            Initialize();
        }

        /// <summary>
        /// 初始化系统
        /// </summary>
        private void Initialize()
        {
            // 加载所有策略配置
            if (strategyConfigs == null || strategyConfigs.Length == 0)
            {
                strategyConfigs = Resources.LoadAll<StrategyConfig>("mvpConfig/");
            }

            // 加载全局配置
            if (globalConfig == null)
            {
                globalConfig = Resources.Load<MvpGameGlobalConfig>("mvpConfig/MvpGameGlobalConfig");
            }

            // 初始化字典
            _strategyDict = new Dictionary<string, StrategyConfig>();
            foreach (var config in strategyConfigs)
            {
                if (config != null)
                {
                    // Names are upper-cased here and in every lookup, so "Speed" and "SPEED"
                    // match; two assets with the same name leave only the later one in the
                    // dictionary.
                    _strategyDict[config.StrategyName.ToUpper()] = config;
                }
            }

            _isInitialized = true;
            Debug.Log($"[PlantStrategySystem] Initialized with {_strategyDict.Count} strategies");
        }

        #endregion

        #region 公共API - 成本计算

        /// <summary>
        /// 获取策略成本（支持策略升级）
        /// </summary>
        public int GetStrategyCost(string strategyName, int level = 1)
        {
            EnsureInitialized();

            // The level argument is passed on, but GetCost's result depends only on baseCost; a
            // missing strategy costs 1000.
            if (_strategyDict.TryGetValue(strategyName.ToUpper(), out var config))
            {
                return config.GetCost(level);
            }

            Debug.LogWarning($"[PlantStrategySystem] Strategy not found: {strategyName}");
            return 1000;
        }

        #endregion

        #region 公共API - 策略执行

        /// <summary>
        /// 执行指定阶段的升级策略
        /// </summary>
        public string ApplyStrategyPhase(PhaseExecutionContext context, string strategyName, int phaseIndex, int level = 1)
        {
            EnsureInitialized();

            if (_strategyDict.TryGetValue(strategyName.ToUpper(), out var config))
            {
                // phaseIndex is 1-based here: 1 selects phase1, and 0 or 4 is rejected with an
                // error string.
                int phaseConfigIndex = phaseIndex - 1;
                if (phaseConfigIndex < 0 || phaseConfigIndex >= config.phases.Length)
                {
                    Debug.LogError($"[PlantStrategySystem] Invalid phase index: {phaseIndex} for strategy {strategyName}");
                    return "阶段配置错误";
                }

                var phaseConfig = config.phases[phaseConfigIndex];
                var result = ApplyStrategyPhaseOperations(context, phaseConfig, config, level);

                // Cost is added and the phase's used attributes are committed only after the
                // operations run, and only for a valid strategy and phase; committing clears the
                // per-phase set for the next phase.
                context.TotalCost += config.GetCost(phaseIndex);
                context.CommitPhasesUsedAttributes();

                return result;
            }

            Debug.LogError($"[PlantStrategySystem] Strategy not found: {strategyName}");
            return "策略未找到";
        }

        /// <summary>
        /// 执行单个阶段的所有操作
        /// </summary>
        private string ApplyStrategyPhaseOperations(PhaseExecutionContext context, StrategyPhaseConfig phaseConfig, StrategyConfig strategyConfig, int level)
        {
            var resultBuilder = new StringBuilder();

            // 合并所有有效的操作组
            var activeOperations = new List<OperationGroup>();

            // 添加无条件操作
            activeOperations.AddRange(phaseConfig.operations);

            // 添加满足等级条件的操作
            if (phaseConfig.conditionalOperations != null)
            {
                foreach (var conditionalOp in phaseConfig.conditionalOperations)
                {
                    // Level limits are inclusive: a range of (3, 5) adds the group at levels 3, 4
                    // and 5; matched conditional groups run after all unconditional ones.
                    if (level >= conditionalOp.levelRange.x && level <= conditionalOp.levelRange.y)
                    {
                        activeOperations.Add(conditionalOp.operation);
                    }
                }
            }

            // 获取阶段缩放系数
            float scaleFactor = phaseConfig.upgradeScaleFactor;

            // 遍历处理每个操作组
            for (int opIndex = 0; opIndex < activeOperations.Count; opIndex++)
            {
                // Each group gets a fresh set, so SelectTargets sees no earlier picks from this
                // group; picks from earlier groups arrive only through the context when
                // cross-group deduplication is on.
                var usedAttributesInGroup = new HashSet<int>();
                var operationGroup = activeOperations[opIndex];
                var selectedIndices = SelectTargets(operationGroup.targetSelect, context, usedAttributesInGroup, phaseConfig.uniqueTargetsAcrossOperations);

                // An empty selection is logged and skipped, so the group changes nothing.
                if (selectedIndices.Length == 0)
                {
                    resultBuilder.AppendLine($"【操作{opIndex + 1}】无可用属性");
                    continue;
                }

                resultBuilder.AppendLine($"【操作{opIndex + 1}】");

                foreach (var selectedIndex in selectedIndices)
                {
                    float currentValue = context.GetCurrentValue(selectedIndex);
                    float newValue = currentValue;
                    // Multiply and any type without a case start with isAdd false and leave
                    // newValue equal to currentValue; for the random type isAdd is replaced by the
                    // coin flip below, and it decides how the change is shown.
                    bool isAdd = operationGroup.operation.type == OperationType.Add;

                    switch (operationGroup.operation.type)
                    {
                        case OperationType.Add:
                            newValue = ApplyAddOperation(currentValue, operationGroup.operation, strategyConfig, scaleFactor, level);
                            break;
                        case OperationType.Multiply:
                            newValue = ApplyMultiplyOperation(currentValue, operationGroup.operation, strategyConfig, scaleFactor, level);
                            break;
                        case OperationType.RandomAddOrMultiply:
                            // Random.value lies in [0, 1], so this is roughly an even choice
                            // between add and multiply.
                            isAdd = UnityEngine.Random.value < 0.5f;
                            if (isAdd)
                            {
                                newValue = ApplyAddOperation(currentValue, operationGroup.operation, strategyConfig, scaleFactor, level);
                            }
                            else
                            {
                                newValue = ApplyMultiplyOperation(currentValue, operationGroup.operation, strategyConfig, scaleFactor, level);
                            }
                            break;
                    }

                    bool criticalTriggered = false;
                    if (operationGroup.modifier.enableCritical && operationGroup.modifier.criticalChance > 0)
                    {
                        if (UnityEngine.Random.value < operationGroup.modifier.criticalChance)
                        {
                            criticalTriggered = true;
                            // The bonus extends the rolled change so the total equals change ×
                            // criticalMultiplier. Example: current 50, rolled 60 and multiplier 2
                            // give a bonus of 10 and a result of 70. A negative change from a
                            // factor below 1 is enlarged the same way.
                            float criticalBonus = (newValue - currentValue) * (operationGroup.modifier.criticalMultiplier - 1);
                            newValue += criticalBonus;
                        }
                    }

                    if (globalConfig != null)
                    {
                        // Clamping comes after the critical bonus, so a critical result can be cut
                        // back to maxAttributeValue; without a global config no clamp is applied.
                        newValue = Mathf.Clamp(newValue, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);
                    }

                    context.SetAttributeValue(selectedIndex, newValue);

                    if (criticalTriggered)
                    {
                        // The split is recomputed from the clamped total, so base and critical
                        // parts are shown in a 1 : (multiplier − 1) ratio even when clamping
                        // trimmed the rolled values. Example: a total of 20 with multiplier 2
                        // shows base 10 and critical 10.
                        float totalIncrease = newValue - currentValue;
                        float baseIncrease = totalIncrease / operationGroup.modifier.criticalMultiplier;
                        float criticalIncrease = totalIncrease - baseIncrease;
                        resultBuilder.AppendLine($"{context.GetAttributeName(selectedIndex)} +{totalIncrease:F1} → 暴击! (基础+{baseIncrease:F1}, 暴击+{criticalIncrease:F1})");
                    }
                    else
                    {
                        float change = newValue - currentValue;
                        // The branch that ran picks the form: an addition shows its change, a
                        // multiplication the factor applied (after clamping).
                        string shown = isAdd ? $"+{change:F1}" : $"×{newValue / currentValue:F2}";
                        resultBuilder.AppendLine($"{context.GetAttributeName(selectedIndex)} {shown}");
                    }

                    // Recorded only after the value is written; the set feeds the cross-group
                    // commit below.
                    usedAttributesInGroup.Add(selectedIndex);
                }

                // Without deduplication the group's picks are never committed, so later groups may
                // choose the same attributes again.
                if (phaseConfig.uniqueTargetsAcrossOperations)
                {
                    context.CommitUsedAttributes(usedAttributesInGroup);
                }
            }

            return resultBuilder.ToString();
        }

        #endregion

        #region 核心逻辑 - 目标选择和权重计算

        /// <summary>
        /// Chooses from the attributes 0 to 4 that are not already used. With cross-group
        /// deduplication, attributes used by earlier groups in this phase are excluded too, but if
        /// that leaves fewer than config.count the exclusion is dropped. Example: earlier groups
        /// used {0, 1, 2, 3} and count is 2; only {4} remains, so the pool reverts to all five. If
        /// nothing is left, all five are allowed.
        /// </summary>
        private int[] SelectTargets(TargetSelectConfig config, PhaseExecutionContext context, HashSet<int> usedAttributesInGroup, bool crossGroupDeduplication)
        {
            var allAttributes = new List<int> { 0, 1, 2, 3, 4 };
            List<int> availableAttributes = new List<int>();
            var usedAttributes = new HashSet<int>(usedAttributesInGroup);

            if (crossGroupDeduplication)
            {
                usedAttributes.UnionWith(context.UsedAttributesAcrossGroups);
            }

            foreach (int attr in allAttributes)
            {
                if (!usedAttributes.Contains(attr))
                {
                    availableAttributes.Add(attr);
                }
            }

            if (crossGroupDeduplication && availableAttributes.Count < config.count)
            {
                availableAttributes.Clear();
                foreach (int attr in allAttributes)
                {
                    if (!usedAttributesInGroup.Contains(attr))
                    {
                        availableAttributes.Add(attr);
                    }
                }
            }

            if (availableAttributes.Count == 0)
            {
                availableAttributes = new List<int>(allAttributes);
            }

            // selectCount never exceeds the pool size; a shortfall is logged as a warning and
            // fewer attributes are picked.
            int selectCount = Mathf.Min(config.count, availableAttributes.Count);

            if (selectCount < config.count)
            {
                Debug.LogWarning($"可选属性不足，需要{config.count}个，实际只有{availableAttributes.Count}个");
            }

            int[] weights = CalculateWeights(config.mode, availableAttributes, context);

            return WeightedRandomSelectMultiple(availableAttributes, weights, selectCount);
        }

        /// <summary>
        /// Weights are integers of at least 1, one per candidate in the same order. High-value
        /// modes use the rounded value, so values of 0 or below weigh 1. Low-value modes use max −
        /// value + 1, e.g. values 10, 30, 50 give weights 41, 21, 1. Base modes read the starting
        /// snapshot and current modes the live values; an unrecognised mode leaves every weight 0.
        /// </summary>
        private int[] CalculateWeights(RandomMode mode, List<int> indices, PhaseExecutionContext context)
        {
            int[] weights = new int[indices.Count];

            if (mode == RandomMode.RandomEqual)
            {
                for (int i = 0; i < weights.Length; i++)
                {
                    weights[i] = 1;
                }
            }
            else if (mode == RandomMode.CurrentHighValue)
            {
                for (int i = 0; i < indices.Count; i++)
                {
                    float value = context.GetCurrentValue(indices[i]);
                    weights[i] = Mathf.Max(1, Mathf.RoundToInt(value));
                }
            }
            else if (mode == RandomMode.CurrentLowValue)
            {
                float[] values = new float[indices.Count];
                // maxValue starts at 0, so when every value is negative it stays 0 and each weight
                // becomes −value + 1, e.g. −5 weighs 6.
                float maxValue = 0f;
                for (int i = 0; i < indices.Count; i++)
                {
                    values[i] = context.GetCurrentValue(indices[i]);
                    maxValue = Mathf.Max(maxValue, values[i]);
                }
                for (int i = 0; i < indices.Count; i++)
                {
                    weights[i] = Mathf.Max(1, Mathf.RoundToInt(maxValue - values[i] + 1f));
                }
            }
            else if (mode == RandomMode.BaseHighValue)
            {
                for (int i = 0; i < indices.Count; i++)
                {
                    float value = context.GetBaseValue(indices[i]);
                    weights[i] = Mathf.Max(1, Mathf.RoundToInt(value));
                }
            }
            else if (mode == RandomMode.BaseLowValue)
            {
                float[] values = new float[indices.Count];
                float maxValue = 0f;
                for (int i = 0; i < indices.Count; i++)
                {
                    values[i] = context.GetBaseValue(indices[i]);
                    maxValue = Mathf.Max(maxValue, values[i]);
                }
                for (int i = 0; i < indices.Count; i++)
                {
                    weights[i] = Mathf.Max(1, Mathf.RoundToInt(maxValue - values[i] + 1f));
                }
            }

            return weights;
        }

        private int[] WeightedRandomSelectMultiple(List<int> items, int[] weights, int count)
        {
            if (weights.Length != items.Count)
            {
                Debug.LogError($"权重数组长度({weights.Length})与项目数组长度({items.Count})不匹配");
                return new int[0];
            }

            // When every candidate is to be taken, the weights are irrelevant and the full pool is
            // returned in shuffled order; otherwise selection is handed to WeightRandomList with
            // the weights and count.
            if (count >= items.Count)
            {
                return items.Shuffle(false).ToArray();
            }

            return items.WeightRandomList(weights, count, true);
        }

        #endregion

        #region 核心逻辑 - 操作执行

        private float ApplyAddOperation(float originalValue, OperationConfig config, StrategyConfig strategyConfig, float scaleFactor, int level)
        {
            // Example: valueMin 10, valueMax 20, levelFixedBonus 2, levelPercentBonus 0.05, scale
            // 1 and level 3 give a bonus of 4 and a factor of 1.1, so the increase is drawn from
            // 15.4 to 26.4. At level 1 both level terms vanish and the range is the configured
            // one.
            float levelBonus = (level - 1) * strategyConfig.levelFixedBonus * scaleFactor;
            float percentMultiplier = 1 + (level - 1) * strategyConfig.levelPercentBonus * scaleFactor;
            float minIncrease = (config.valueMin + levelBonus) * percentMultiplier;
            float maxIncrease = (config.valueMax + levelBonus) * percentMultiplier;

            float increase = UnityEngine.Random.Range(minIncrease, maxIncrease);
            return originalValue + increase;
        }

        private float ApplyMultiplyOperation(float originalValue, OperationConfig config, StrategyConfig strategyConfig, float scaleFactor, int level)
        {
            // Only the percent bonus applies to a multiply. Example: factors 1.1 to 1.3 at level
            // 3, with a 0.05 bonus and scale 1, become 1.21 to 1.43.
            float percentMultiplier = 1 + (level - 1) * strategyConfig.levelPercentBonus * scaleFactor;
            float minMult = config.valueMin * percentMultiplier;
            float maxMult = config.valueMax * percentMultiplier;

            float multiplier = UnityEngine.Random.Range(minMult, maxMult);
            return originalValue * multiplier;
        }

        #endregion

        #region 公共API - 价格与等级计算

        /// <summary>
        /// 计算植物价格和评级
        /// </summary>
        public (float price, EQualityLevel qualityLevel) CalculatePrice(PlantBaseData plant)
        {
            EnsureInitialized();

            if (globalConfig == null)
            {
                Debug.LogError("[PlantStrategySystem] Global config not loaded!");
                return (100f, EQualityLevel.D);
            }

            // The base price is the attribute sum times basePriceMultiplier. The grade is
            // recomputed here with the same S rule that CalculateFinalPrice uses internally, so
            // the returned grade matches the one that priced the plant.
            float totalScore = plant.Sum();
            float basePrice = totalScore * globalConfig.basePriceMultiplier;
            float finalPrice = globalConfig.CalculateFinalPrice(plant, basePrice);

            bool hasSAttribute =
                plant.Appearance >= globalConfig.sLevelThreshold ||
                plant.Taste >= globalConfig.sLevelThreshold ||
                plant.Quality >= globalConfig.sLevelThreshold ||
                plant.Storage >= globalConfig.sLevelThreshold ||
                plant.Nutrition >= globalConfig.sLevelThreshold;

            EQualityLevel qualityLevel = globalConfig.GetQualityLevel(totalScore, hasSAttribute);

            return (finalPrice, qualityLevel);
        }

        #endregion

        #region 公共API - 数据查询

        /// <summary>
        /// 获取所有策略配置
        /// </summary>
        public StrategyConfig[] GetAllStrategies()
        {
            EnsureInitialized();
            // Returns the loaded array itself, so changes by the caller show in later calls here
            // but not in the name lookup built at initialization.
            return strategyConfigs;
        }

        /// <summary>
        /// 获取策略配置
        /// </summary>
        public StrategyConfig GetStrategyConfig(string strategyName)
        {
            EnsureInitialized();

            if (_strategyDict.TryGetValue(strategyName.ToUpper(), out var config))
            {
                return config;
            }
            // Unknown names return null without logging.
            return null;
        }

        /// <summary>
        /// 获取全局配置
        /// </summary>
        public MvpGameGlobalConfig GetGlobalConfig()
        {
            EnsureInitialized();
            return globalConfig;
        }

        /// <summary>
        /// 获取品质显示文本
        /// </summary>
        public string GetQualityDisplayText(EQualityLevel level)
        {
            if (globalConfig != null)
            {
                return globalConfig.GetQualityDisplayText(level);
            }
            // Without a global config the enum name is shown instead.
            return level.ToString();
        }

        /// <summary>
        /// 获取品质颜色
        /// </summary>
        public Color GetQualityColor(EQualityLevel level)
        {
            if (globalConfig != null)
            {
                return globalConfig.GetQualityColor(level);
            }
            return Color.white;
        }

        private void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                Initialize();
            }
        }

        #endregion

        /// <summary>
        /// 确保所有属性在合法范围内
        /// </summary>
        public PlantBaseData ClampAttributes(PlantBaseData data)
        {
            if (globalConfig == null)
            {
                return data;
            }

            // Each of the five attributes is limited to [minAttributeValue, maxAttributeValue],
            // the same range applied after each operation; without a global config the input is
            // returned as is.
            PlantBaseData clampedData = data;
            clampedData.Appearance = Mathf.Clamp(data.Appearance, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);
            clampedData.Taste = Mathf.Clamp(data.Taste, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);
            clampedData.Quality = Mathf.Clamp(data.Quality, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);
            clampedData.Storage = Mathf.Clamp(data.Storage, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);
            clampedData.Nutrition = Mathf.Clamp(data.Nutrition, globalConfig.minAttributeValue, globalConfig.maxAttributeValue);

            return clampedData;
        }
    }
}
