/*
 * Defines the growth stage enum and the sprite settings for each node prefab, where each stage
 * entry pairs a sprite with an atlas.
 */
using UnityEngine;
using UnityEngine.U2D;
using System.Collections.Generic;

// 为“阶段”设置一个统一的枚举类型，让代码更可读
public enum E_GrowthStage
{
    /// <summary>
    /// None comes first, so it is the default value of any stage field that is not set.
    /// </summary>
    None,
    Seedling,
    Development,
    Growth,
    Maturity
}

[System.Serializable]
public class StageSpriteData
{
    public E_GrowthStage stage;
    public Sprite sprite;
    public SpriteAtlas atlas;
}

// 用于存储单个预制体的完整Sprite信息
[System.Serializable]
public class PrefabSpriteConfig
{
    // 标记「整个预制体全阶段」只能出单一样式的Sprite
    public bool isSingleSprite;

    // 使用通用的GrowthPointType
    public List<GrowthPointType> supportedGrowthPointTypes = new List<GrowthPointType>();

    // 为4个核心生长阶段配置独立样式
    public StageSpriteData[] stageSprites = new StageSpriteData[4];
}
