/*
 * Holds one crop's node variants, grouped by node type, and its growth stages, and keeps a tree of
 * CropNodeData in step with a GrowthValue. UpdateCheckData picks the stage from Maturity and may
 * rebuild the root. It then prunes children whose variant is gone or no longer valid, adds missing
 * children under the root only, and sets scale, sprite and pivot on every node. The order matters:
 * CreateNodeData leaves the sprite and pivot unset, so nodes created in the add step get them from
 * the later property pass.
 */
using System;
using System.Collections.Generic;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using Game.User;
using Unity.Mathematics;
using UnityEngine;

namespace Game.CropSystem
{
    /// <summary>
    /// CreateAssetMenu lets one asset per crop be created from the editor's Assets menu.
    /// </summary>
    [CreateAssetMenu]
    public class CropConfig : ScriptableObject
    {
        //植物Id
        public int CropId;
        //主节点配置信息
        public CropConfigUnitData[] MainNodes;
        //分支节点配置信息
        public CropConfigUnitData[] BranchNodes;
        //花配置信息
        public CropConfigUnitData[] FlowerNodes;
        //果子配置信息
        public CropConfigUnitData[] FruitNodes;
        //植物成长生成信息
        public List<CropStageData> Stages;
        

        /// <summary>
        /// Serializable so the stage list and its nodes are saved inside the asset and edited in
        /// the inspector.
        /// </summary>
        [Serializable]
        public class CropStageData
        {
            public string StageName;
            public List<Node> Nodes;

            [Serializable]
            public class Node
            {
                public ECropNodeType Type;
                public Vector2Int AmountRange;
                public EGrowthValueType GrowthAmountValue;
                public Vector2 ScaleRange;
                public EGrowthValueType GrowthScaleValue;
                [Header("继承上一阶段属性")]public bool HasInheritProperty;

                /// <summary>
                /// Lerps the amount range by a growth-driven factor and truncates, e.g. range 2..5
                /// at 0.5 gives (int)3.5 = 3; y is only reached at factor 1.
                /// </summary>
                public int RandomAmount(GrowthValue growthValue)
                {
                    // The cast truncates toward zero, so a negative factor or range also rounds
                    // toward zero, not down.
                    return (int)math.lerp(AmountRange.x, AmountRange.y,
                        growthValue.GetRandomValueWithType(GrowthAmountValue));
                }

                /// <summary>
                /// Uniform scale, the same value on x and y.
                /// </summary>
                public Vector2 RandomScale(GrowthValue growthValue)
                {
                    return Vector2.one * math.lerp(ScaleRange.x, ScaleRange.y,
                        growthValue.GetRandomValueWithType(GrowthScaleValue));
                }
            }
        }
        
        /// <summary>
        /// 获取校验信息
        /// </summary>
        private string CropIdValidationInfo
        {
            get
            {
                // Checks run in order, and the first missing piece ends the lookup with its
                // message; only a found row yields the crop name.
                if (RofManagerConfig.Instance == null)
                    return "RofManagerConfig未初始化";
        
                var table = RofManagerConfig.Instance.RofCropsTable;
                if (table == null)
                    return "RofCropsTable未初始化";
        
                var row = table.GetDataByID(CropId);
                if (row == null)
                    return $"无效的植物ID: {CropId}\n请检查配置表中是否存在该ID";
        
                return $"植物名称: {row.Name}";
            }
        }
        
        /// <summary>
        /// 获取指定节点类型的数据
        /// </summary>
        private CropConfigUnitData[] GetNodes(ECropNodeType type)
        {
            switch (type)
            {
                case ECropNodeType.Main:
                    return MainNodes;
                case ECropNodeType.Branch:
                    return BranchNodes;
                case ECropNodeType.Flower:
                    return FlowerNodes;
                case ECropNodeType.Fruit:
                    return FruitNodes;
                default:
                    // A node type outside the four groups throws instead of returning null.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
        
        /// <summary>
        /// 根据进度获取阶段数据
        /// </summary>
        private CropStageData GetStageData(float progress)
        {
            // 从后向前找第一个progress >= 阶段阈值的阶段
            for (int i = Stages.Count - 1; i >= 0; i--)
            {
                var stage = Stages[i];
                // Stage thresholds are evenly spaced over 0..1. With 3 stages they are 0, 0.5 and
                // 1, so progress 0.7 selects stage 1. The Count <= 1 guard keeps a single stage at
                // threshold 0 rather than dividing 0 by 0.
                float threshold = Stages.Count <= 1 ? 0 : (float)i / (Stages.Count - 1);
                
                if (progress >= threshold)
                    return stage;
            }
            
            // Reached only for an empty list or progress below 0, since stage 0 always has
            // threshold 0.
            return null;
        }
        
        /// <summary>
        /// 根据ID获取节点数据
        /// </summary>
        private CropConfigUnitData GetNodeData(ECropNodeType type, int id)
        {
            var nodes = GetNodes(type);
            // Throws when the type's array is null; returns the first match by Id.
            foreach (var node in nodes)
            {
                if (node.Id == id)
                    return node;
            }
            return null;
        }
        
        /// <summary>
        /// 创建节点数据实例
        /// </summary>
        public CropNodeData CreateNodeData(GrowthValue growthValue)
        {
            return CreateNodeData(ECropNodeType.Main, growthValue, Vector2.zero, 0);
        }
        
        
        /// <summary>
        /// 更新节点数据实例
        /// </summary>
        public void UpdateCheckData(CropNodeData data, GrowthValue growthValue)
        {
            // Logs the account's stored growth value, not the growthValue argument.
            Debug.Log("当前生长属性： " +MgrBase<Account>.Instance.AccountGameData.CultivateData.GetGrowthValue());
            var stage = GetStageData(growthValue.Maturity);
            if (stage == null)
            {
                // With no stage, the tree is left unchanged: nothing is pruned, added or updated.
                return;
            }
            Debug.Log("当前阶段： " +stage.StageName);
            if (data.Type == ECropNodeType.Main)
            { 
                // 检查主节点数据是否需要更新
                var mainNodeData = GetNodeData(data.Type, data.ConfigId);
                // An invalid main node rebuilds the root in place, keeping the caller's object,
                // and drops all children so they regenerate.
                if (mainNodeData == null || !mainNodeData.IsValidGrowth(growthValue))
                {
                    // 主节点数据无效，或者节点数据不符合当前生长属性，重新生成主节点数据
                    data.ChildNodes.Clear();
                    var defData= CreateNodeData(growthValue);
                    // Only the id and entity data are taken from the fresh node, so Type stays
                    // Main and the new entity data has position zero.
                    data.ConfigId = defData.ConfigId;
                    data.EntityData = defData.EntityData;
                }
            }
            // 检查当前植物的情况 移除不满足当前生长状态的节点
            CheckAndRemoveInvalidNodes(data, growthValue, stage);

            // 生成缺失的节点
            GenerateMissingNodes(data, growthValue, stage);

            // 更新现有节点的属性
            UpdateNodeProperties(data, growthValue, stage);
        }
        
        /// <summary>
        /// 检查并移除不满足生长属性的节点
        /// </summary>
        private void CheckAndRemoveInvalidNodes(CropNodeData node, GrowthValue growthValue, CropStageData stage)
        {
            // A null child list means there is nothing to prune.
            if (node.ChildNodes == null) return;

            // Iterates backwards so RemoveAt does not skip elements.
            for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
            {
                var childNode = node.ChildNodes[i];
                var nodeData = GetNodeData(childNode.Type, childNode.ConfigId);

                // 如果节点不存在或不满足生长属性，移除节点
                if (nodeData == null || !nodeData.IsValidGrowth(growthValue))
                {
                    // A removed child takes its whole subtree with it; the subtree is not checked
                    // first.
                    node.ChildNodes.RemoveAt(i);
                }
                else
                {
                    // 递归检查子节点 
                    CheckAndRemoveInvalidNodes(childNode, growthValue, stage);
                }
            }
        }
        
        /// <summary>
        /// 生成缺失的节点
        /// </summary>
        private void GenerateMissingNodes(CropNodeData parentNode, GrowthValue growthValue, CropStageData stage)
        {
            if (parentNode.ChildNodes == null)
            {
                // Creating the list here lets the count and Add below work on nodes loaded without
                // children.
                parentNode.ChildNodes = new List<CropNodeData>();
            }

            // 获取父节点数据
            var parentNodeData = GetNodeData(parentNode.Type, parentNode.ConfigId);

            // 统计当前各类型节点数量
            var currentCounts = new Dictionary<ECropNodeType, int>();
            // Counts existing children per type. Excess children are never removed here, so a
            // smaller required count leaves extra nodes in place.
            foreach (var child in parentNode.ChildNodes)
            {
                if (currentCounts.ContainsKey(child.Type))
                {
                    currentCounts[child.Type]++;
                }
                else
                {
                    currentCounts[child.Type] = 1;
                }
            }

            // 根据阶段要求生成缺失节点
            foreach (var nodeConfig in stage.Nodes)
            {
                // The required count is rerolled on every update, so with a nondeterministic
                // growth factor the target can vary between calls.
                int requiredCount = nodeConfig.RandomAmount(growthValue);
                int currentCount = currentCounts.ContainsKey(nodeConfig.Type) ? currentCounts[nodeConfig.Type] : 0;

                // Runs only when children are missing. For example, 1 existing flower with 3
                // required adds 2.
                for (int i = currentCount; i < requiredCount; i++)
                {
                    // 从父节点的Positions中选择位置
                    CropNodeData newNode = null;
                    // parentNodeData is null when the parent's ConfigId matches no variant, and
                    // then every new child sits at zero.
                    if (parentNodeData != null && parentNodeData.Positions != null && parentNodeData.Positions.Count > 0)
                    {
                        // 随机选择一个位置
                        int posIndex = UnityEngine.Random.Range(0, parentNodeData.Positions.Count);
                        var position = parentNodeData.Positions[posIndex];

                        // 创建新节点
                        newNode = CreateNodeData(nodeConfig.Type, growthValue, position, 0);
                    }
                    else
                    {
                        // 如果没有位置信息，使用默认位置
                        newNode = CreateNodeData(nodeConfig.Type, growthValue, Vector2.zero, 0);
                    }

                    // Null when the type has no configured variants; that slot is then skipped.
                    if (newNode != null)
                    {
                        parentNode.ChildNodes.Add(newNode);

                        // 更新计数
                        if (currentCounts.ContainsKey(nodeConfig.Type))
                        {
                            currentCounts[nodeConfig.Type]++;
                        }
                        else
                        {
                            currentCounts[nodeConfig.Type] = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新节点属性
        /// </summary>
        private void UpdateNodeProperties(CropNodeData node, GrowthValue growthValue, CropStageData stage)
        {
            // 获取节点配置
            var nodeConfigData = GetNodeData(node.Type, node.ConfigId);
            if (nodeConfigData != null)
            {
                // 获取对应节点类型的成长配置
                var nodeConfig = stage.Nodes.Find(n => n.Type == node.Type);

                // 更新图片
                if (nodeConfig != null && !nodeConfig.HasInheritProperty)
                {
                    // EntityData must be non-null; nodes from CreateNodeData always have one.
                    node.EntityData.Scale = nodeConfig.RandomScale(growthValue);
                }
                // Sprite and pivot are re-read from the variant on every update, so edits to the
                // config reach nodes that already exist.
                node.EntityData.SpriteName = nodeConfigData.ImagePath;
                node.EntityData.ImgPivot = nodeConfigData.ImgPivot;
            }

            // 递归更新子节点
            if (node.ChildNodes != null)
            {
                foreach (var child in node.ChildNodes)
                {
                    UpdateNodeProperties(child, growthValue, stage);
                }
            }
        }

        /// <summary>
        /// 创建指定类型的节点数据
        /// </summary>
        private CropNodeData CreateNodeData(ECropNodeType type, GrowthValue growthValue, Vector2 position, float rotation)
        {
            // Takes the first variant valid for the growth, falling back to the first one when
            // none is valid, so the result may be invalid and get pruned next update.
            var nodes = GetNodes(type);
            // A null or empty group yields null, which GenerateMissingNodes skips.
            if (nodes == null || nodes.Length == 0)
            {
                return null;
            }

            // 选择第一个有效节点
            CropConfigUnitData selectedNode = null;
            foreach (var node in nodes)
            {
                if (node.IsValidGrowth(growthValue))
                {
                    selectedNode = node;
                    break;
                }
            }

            if (selectedNode == null)
            {
                // The fallback ignores growth, so an invalid first variant can be created here and
                // then removed by CheckAndRemoveInvalidNodes on the next update.
                selectedNode = nodes[0];
            }

            // Only position and rotation are set here; scale, sprite name and pivot are filled in
            // by UpdateNodeProperties.
            return new CropNodeData
            {
                Type = type,
                ConfigId = selectedNode.Id,
                ChildNodes = new List<CropNodeData>(),
                EntityData = new CropNodeEntityData
                {
                    Position = position,
                    RotationEuler = rotation,
                }
            };
        }
    }
}
