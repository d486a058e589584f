/*
 * A scene object for one node of a plant tree. It is filled either by InitRuntime when created in
 * play or by InitFromData when restored from a saved record. The logical parent is held in
 * ParentNode and the Unity parent transform in Parent. Children is rebuilt from the transform's
 * direct children whenever either init runs, so hierarchy order decides child order.
 */
using System;
using System.Collections.Generic;
using Game.Data;
using UnityEngine;

public class PlantNode : MonoBehaviour
{
    public string NodeID;                 // 节点唯一ID
    public string DisplayName;            // 编辑器显示名，可为空
    public PlantNodeType NodeType;        // 对应 Root / Branch ... / Minor
    public bool IsGrowthAnchor;           // 是否为分支锚点
    public PlantNode ParentNode;          // 逻辑父节点（以节点libary为准）
    public Transform Parent;              // Unity 父节点（仅供Unity场景结构/回退定位）

    public List<PlantNode> Children = new List<PlantNode>();

    public int PlantID;                   // 所属作物ID
    public PlantGrowthMode GrowthMode;    // 生长体系
    public E_GrowthStage Stage;           // 当前阶段
    public int VariantIndex;              // 当前变体索引
    public int SpriteIndex = 0;          // 图片下标
    public int InChildrenIndex = -1;      // 在父Children里的序号
    public Color NodeColor = Color.white; // 当前节点存储颜色

    public bool IsRestoredFromData;       // 是否来自存档恢复
    /// <summary>
    /// Set only by InitFromData; stays null for nodes built by InitRuntime.
    /// </summary>
    public PlantNodeData data { get; private set; }

    public void InitRuntime(
        PlantNode parentNode,
        PlantNodeType nodeType,
        int plantID,
        Color color,
        PlantGrowthMode growthMode,
        E_GrowthStage stage,
        int variantIndex,
        int spriteIndex,
        int inChildrenIndex,
        bool isGrowthAnchor = false,
        string displayName = null)
    {
        ParentNode = parentNode;

        // Parent is captured from the current transform, so the node must already be parented
        // before this call.
        Parent = transform.parent;
        NodeType = nodeType;
        PlantID = plantID;
        NodeColor = color;
        GrowthMode = growthMode;
        Stage = stage;
        VariantIndex = variantIndex;
        SpriteIndex = spriteIndex;
        InChildrenIndex = inChildrenIndex;
        IsGrowthAnchor = isGrowthAnchor;

        if (!string.IsNullOrEmpty(displayName))
        {
            DisplayName = displayName;
            gameObject.name = displayName;
        }
        else
        {
            DisplayName = gameObject.name;
        }

        // A preset ID is kept and only an empty one gets a fresh GUID, so calling InitRuntime
        // again keeps the node's identity.
        if (string.IsNullOrEmpty(NodeID))
        {
            NodeID = Guid.NewGuid().ToString();
        }

        // The Contains check prevents double registration if InitRuntime runs twice on the same
        // node.
        if (ParentNode != null && !ParentNode.Children.Contains(this))
        {
            ParentNode.Children.Add(this);
        }

        IsRestoredFromData = false;
        RefreshChildrenSnapshot();
    }

    public void InitFromData(PlantNodeData data)
    {
        this.data = data;
        IsRestoredFromData = true;

        NodeID = data.NodeID;
        NodeType = data.NodeType;
        IsGrowthAnchor = data.IsGrowthAnchor;
        PlantID = data.PlantID;
        GrowthMode = data.GrowthMode;
        Stage = data.Stage;
        VariantIndex = data.VariantIndex;
        SpriteIndex = data.SpriteIndex;
        InChildrenIndex = data.IndexChildren;

        // The saved colour has no alpha, so InitFromData always sets alpha to 1.
        NodeColor = new Color(data.Red, data.Green, data.Blue, 1f);
        // A blank saved name falls back to the node ID, which then also becomes the GameObject
        // name.
        DisplayName = string.IsNullOrEmpty(data.DisplayName) ? data.NodeID : data.DisplayName;
        gameObject.name = DisplayName;
        Parent = transform.parent;

        RefreshChildrenSnapshot();
    }

    public string GetParentID()
    {
        // Comes from the saved record, so nodes created by InitRuntime report null even when
        // ParentNode is set.
        return data == null ? null : data.ParentID;
    }

    public void RefreshChildrenSnapshot()
    {
        // Only direct transform children with a PlantNode count; deeper descendants and plain
        // objects are skipped, and the list follows sibling order.
        Children.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i).GetComponent<PlantNode>();
            if (child != null)
            {
                Children.Add(child);
            }
        }
    }
}
