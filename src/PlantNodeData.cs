/*
 * Captures one PlantNode into flat serializable fields: identity, parent link by ID plus child
 * index, growth settings, transform, RGB colour and sprite name. PlantSkinData gathers these
 * records for a whole plant, and the ParentID links let the tree be rebuilt from the flat list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 单个植物节点的存档数据
[Serializable]
public class PlantNodeData
{
    public string NodeID;
    public string DisplayName;
    public string ParentID;
    public int IndexChildren;
    public PlantNodeType NodeType;
    public bool IsGrowthAnchor;
    public int PlantID;
    public PlantGrowthMode GrowthMode;
    public E_GrowthStage Stage;
    public int VariantIndex;
    public int SpriteIndex;
    public float Red;
    public float Green;
    public float Blue;
    public Vector3 Size;
    public Vector3 Position;
    public Quaternion Rotation;
    public string SpriteName;
    public string AtlasName;

    public void Init(PlantNode node, PlantNodeType nodeType)
    {
        // A null node leaves every field as it was.
        if (node == null) return;

        // A node without an ID gets a new GUID, kept on the node too, so its children's ParentID
        // links point to the NodeID saved here.
        if (string.IsNullOrEmpty(node.NodeID)) node.NodeID = Guid.NewGuid().ToString();
        NodeID = node.NodeID;
        DisplayName = node.DisplayName;
        NodeType = nodeType;
        IsGrowthAnchor = node.IsGrowthAnchor;
        PlantID = node.PlantID;
        GrowthMode = node.GrowthMode;
        Stage = node.Stage;
        VariantIndex = node.VariantIndex;
        SpriteIndex = node.SpriteIndex;

        var parentNode = node.ParentNode;
        ParentID = parentNode != null ? parentNode.NodeID : null;
        IndexChildren = node.InChildrenIndex;

        Transform nodeTransform = node.transform;
        // UI nodes store anchoredPosition3D instead of localPosition; in both branches Size holds
        // the local scale, not a pixel size.
        if (nodeTransform is RectTransform rectTransform)
        {
            Position = rectTransform.anchoredPosition3D;
            Rotation = rectTransform.localRotation;
            Size = rectTransform.localScale;
        }
        else
        {
            Position = nodeTransform.localPosition;
            Rotation = nodeTransform.localRotation;
            Size = nodeTransform.localScale;
        }

        // Only red, green and blue are kept; alpha is not saved.
        Color color = node.NodeColor;
        Red = color.r;
        Green = color.g;
        Blue = color.b;

        // Reset first, so a node with no sprite saves an empty SpriteName; AtlasName is always
        // left null here.
        SpriteName = string.Empty;
        AtlasName = null;

        Image image = node.GetComponent<Image>();
        // An Image sprite wins and ends Init; the SpriteRenderer is checked only when no Image
        // sprite is found.
        if (image != null && image.sprite != null)
        {
            SpriteName = CleanSpriteName(image.sprite.name);
            return;
        }

        SpriteRenderer spriteRenderer = node.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && spriteRenderer.sprite != null)
        {
            SpriteName = CleanSpriteName(spriteRenderer.sprite.name);
        }
    }

    // 去掉实例化产生的 (Clone) 后缀
    private string CleanSpriteName(string rawName)
    {
        const string cloneSuffix = "(Clone)";
        if (string.IsNullOrEmpty(rawName)) return rawName;
        if (!rawName.EndsWith(cloneSuffix, StringComparison.Ordinal)) return rawName;

        // For "Leaf (Clone)" the suffix cut leaves "Leaf " and Trim gives "Leaf"; a name without
        // the exact, case-sensitive suffix comes back unchanged.
        return rawName.Substring(0, rawName.Length - cloneSuffix.Length).Trim();
    }
}

// 整株植物的节点存档数据
[Serializable]
public class PlantSkinData
{
    public List<PlantNodeData> PlantNodeDataList = new List<PlantNodeData>();
}
