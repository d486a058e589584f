/*
 * Serializable editor data for procedural crops. A crop asset pairs each part prefab with named
 * sockets that carry a local position, rotation and scale, and it also lists growth stages.
 * GrowthAction describes a step through target socket names, parts to spawn or swap, and a scale
 * multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PartDefinition
{
    public PartType partType;
    public GameObject prefab;
}

[System.Serializable]
public class GrowthAction
{
    public string description;
    public ActionType actionType;

    [Header("【目标与数量】")]
    public List<string> targetSocketNames = new List<string> { "Default" }; 

    [Header("【定位与替换】")]
    public PartType partToSpawn;       // 例如：生成 Leaf
    public PartType partToReplace;     // 例如：把 Stem 换掉...
    public PartType replacementPart;   // ...换成什么：换成 Empty (空)

    [Header("【修改属性】")]
    public Vector3 scaleMultiplier = Vector3.one; // 缩放倍率 (1.5倍)
}

[CreateAssetMenu(fileName = "NewCropData", menuName = "Procedural Plant/Crop Data Config")]
public class CropDataConfig : ScriptableObject
{
    [Header("【核心识别ID】")]
    public int cropID; // 作物ID

    /// <summary>
    /// 获取名字中包含该部件类型名的第一个预制体
    /// </summary>
    public GameObject GetPrefab(PartType type)
    {
        // 遍历所有预设，寻找名字中包含对应 Type 名字的预制体
        // 这种方式是基于命名约定的，也很稳健
        foreach (var preset in socketPresets)
        {
            // Presets are checked in list order and the first substring hit wins. For type Leaf, a
            // preset named "BigLeaf" listed before "Leaf" is returned instead. Presets without a
            // prefab are skipped.
            if (preset.prefab != null && preset.prefab.name.Contains(type.ToString()))
            {
                return preset.prefab;
            }
        }
        // Reached when no prefab name contains the type name.
        return null;
    }
    [Header("【部件与插座配置库 (核心编辑区)】")]
    [Tooltip("定义所有部件Prefab，并为它们【可视化编辑】生长插座")]
    public List<SocketPreset> socketPresets = new List<SocketPreset>();

    [System.Serializable]
    public class SocketPreset
    {
        public GameObject prefab;
        public List<SocketData> sockets = new List<SocketData>();
    }

    [System.Serializable]
    public class SocketData
    {
        public string name;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }


    [Header("【生长阶段指令集】")]
    public List<GrowthStage> growthStages = new List<GrowthStage>();
}
