/*
 * Carries one plant's attribute state through strategy phases: a fixed snapshot of the starting
 * attributes, the live PlantBaseData that operations overwrite, and sets recording which attribute
 * indices have been chosen. Indices 0 to 4 mean appearance, taste, quality, storage and nutrition
 * in every accessor. CommitUsedAttributes gathers picks within a phase, and
 * CommitPhasesUsedAttributes moves them into the phase-wide set and clears the per-phase set, so
 * it must run once after each phase.
 */
using System.Collections.Generic;
using Game.Data;
using UnityEngine;
using MVP;

namespace MVP
{
    /// <summary>
    /// 阶段执行上下文 - 在整个阶段累积中传递状态
    /// </summary>
    public class PhaseExecutionContext
    {
        // === 基础数据 ===
        /// <summary>
        /// 初始植物属性（只读，用于高低者判定）
        /// </summary>
        public float[] BaseAttributes;  // [外观, 味道, 质量, 存储, 营养]

        /// <summary>
        /// 当前植物属性（实时累加后的值）
        /// </summary>
        public PlantBaseData PlantData;

        // === 去重机制 ===
        /// <summary>
        /// 当前阶段内各操作组已使用属性集合（用于同一阶段的不同操作去重）
        /// </summary>
        public HashSet<int> UsedAttributesAcrossGroups;

        /// <summary>
        /// 已完成阶段中各操作组使用过的属性
        /// </summary>
        public HashSet<int> UsedAttributesAcrossPhases;

        // === 成本累加 ===
        /// <summary>
        /// 当前策略累计成本
        /// </summary>
        public int TotalCost;

        // === 构造函数 ===
        public PhaseExecutionContext()
        {
            // 默认构造函数，用于反序列化或其他场景
        }

        /// <summary>
        /// Uses the same object for the snapshot and the live data; later writes go to PlantData
        /// while BaseAttributes keeps the values read here.
        /// </summary>
        public PhaseExecutionContext(PlantBaseData basePlantData)
        {
            PlantData = basePlantData;
            BaseAttributes = new float[] { basePlantData.Appearance, basePlantData.Taste, basePlantData.Quality, basePlantData.Storage, basePlantData.Nutrition };

            // 初始化去重集合
            UsedAttributesAcrossGroups = new HashSet<int>();
            UsedAttributesAcrossPhases = new HashSet<int>();
        }

        // 两参数构造函数：用于外部传入已修改的植物数据
        public PhaseExecutionContext(PlantBaseData basePlantData, PlantBaseData currentPlantData)
        {
            // The snapshot comes from the first argument and the live values from the second, so
            // base-value weighting can refer to an earlier state than the one being modified.
            PlantData = currentPlantData;
            BaseAttributes = new float[] { basePlantData.Appearance, basePlantData.Taste, basePlantData.Quality, basePlantData.Storage, basePlantData.Nutrition };

            // 初始化去重集合
            UsedAttributesAcrossGroups = new HashSet<int>();
            UsedAttributesAcrossPhases = new HashSet<int>();
        }

        // === 获取当前属性值 ===
        /// <summary>
        /// 获取当前属性值（PlantData中的实际值）
        /// </summary>
        public float GetCurrentValue(int index)
        {
            // Indices outside 0 to 4 read as 0.
            return index switch
            {
                0 => PlantData.Appearance,
                1 => PlantData.Taste,
                2 => PlantData.Quality,
                3 => PlantData.Storage,
                4 => PlantData.Nutrition,
                _ => 0f
            };
        }

        // === 获取初始属性值 ===
        /// <summary>
        /// 获取初始属性值（BaseAttributes数组中的原始值）
        /// </summary>
        public float GetBaseValue(int index)
        {
            if (index >= 0 && index < BaseAttributes.Length)
            {
                return BaseAttributes[index];
            }
            return 0f;
        }

        // === 设置属性值 ===
        /// <summary>
        /// 设置当前属性值（直接修改PlantData）
        /// </summary>
        public void SetAttributeValue(int index, float value)
        {
            // An index outside 0 to 4 is ignored without error.
            switch (index)
            {
                case 0: PlantData.Appearance = value; break;
                case 1: PlantData.Taste = value; break;
                case 2: PlantData.Quality = value; break;
                case 3: PlantData.Storage = value; break;
                case 4: PlantData.Nutrition = value; break;
            }
        }

        // === 保存操作组使用属性 ===
        /// <summary>
        /// 将操作组内使用的属性保存到跨操作组集合中
        /// 用于同一阶段内不同操作组之间的去重
        /// </summary>
        public void CommitUsedAttributes(HashSet<int> usedAttributes)
        {
            // Adds to the phase's set rather than replacing it, so repeated commits accumulate
            // until CommitPhasesUsedAttributes clears it.
            foreach (var attr in usedAttributes)
            {
                UsedAttributesAcrossGroups.Add(attr);
            }
        }

        /// <summary>
        /// 将当前阶段的操作组去重记录转移到阶段去重记录中
        /// </summary>
        public void CommitPhasesUsedAttributes()
        {
            foreach (var attr in UsedAttributesAcrossGroups)
            {
                UsedAttributesAcrossPhases.Add(attr);
            }

            // Clearing lets the next phase choose any attribute again under cross-group
            // deduplication.
            UsedAttributesAcrossGroups.Clear();
        }

        // === 获取属性名称 ===
        /// <summary>
        /// 获取属性名称（用于日志输出）
        /// </summary>
        public string GetAttributeName(int index)
        {
            string[] names = { "外观", "味道", "质量", "存储", "营养" };
            // Unlike the other accessors, an index outside 0 to 4 throws IndexOutOfRangeException
            // here.
            return names[index];
        }
    }
}
