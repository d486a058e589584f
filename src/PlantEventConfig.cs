/*
 * Holds, as a singleton ScriptableObject asset, a list of news entries: each targets one seed ID,
 * carries snippets triggered at given stages with score and money bonuses, and ends with price and
 * score multipliers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "PlantEventConfig")]
public class PlantEventConfig : SingleScriptableObject<PlantEventConfig>
{
    [Serializable]
    public class News
    {
        [Header("新闻头条")]
        public string headNews;

        [Header("目标配置")]
        public int targetSeedID; // 关联的植物ID

        [Header("新闻配图")]
        public Image newsImage;

        [Header("阶段性小事件池")]
        public List<NewsSnippet> minEvents;

        /// <summary>
        /// A multiplier of 1.0 leaves the result unchanged.
        /// </summary>
        [Header("最终结算加成")]
        public float priceMultiplier = 1.0f; // 价格倍率
        public float scoreMultiplier = 1.0f; // 分数倍率
    }

    [Serializable]
    public class NewsSnippet
    {
        [Tooltip("在哪个阶段触发这个小新闻")]
        public int triggerStage;

        [TextArea]
        public string newsContent;

        [Tooltip("该阶段提供的额外具体奖励，比如直接加分")]
        public int scoreBonus;

        [Tooltip("该阶段提供的额外金钱")]
        public int moneyBonus;
    }

    public List<News> allNews;
}
