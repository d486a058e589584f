/*
 * Loads every PlantConfig asset from the crop config folder into a dictionary keyed by plantID
 * when the manager is created, and answers lookups by id. Lookups retry loading while the cache is
 * empty. A missing id logs an error and returns null.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

public class PlantsDataManager : MgrBase<PlantsDataManager>
{
    private Dictionary<int, PlantConfig> _plantCache;

    protected override void OnCreateMgr()
    {
        Initialize();
    }

    /// <summary>
    /// 初始化加载所有 ScriptableObject 植物数据。
    /// 建议所有植物资产统一放到：Assets/GameRes/Config/CropConfig
    /// </summary>
    private void Initialize()
    {
        // A filled cache means loading already succeeded. An empty one, as after finding no
        // assets, is rebuilt on each call.
        if (_plantCache != null && _plantCache.Count > 0)
        {
            return;
        }

        _plantCache = new Dictionary<int, PlantConfig>();

        var list = MgrBase<AssetManager>.Instance.LoadAssets<PlantConfig>("Assets/GameRes/Config/CropConfig");

        if (list == null || list.Count == 0)
        {
            Debug.LogError("[PlantsDataManager] 没有找到任何 PlantConfig。路径: Assets/GameRes/Config/CropConfig");
            return;
        }

        foreach (var species in list)
        {
            if (species == null)
            {
                continue;
            }

            // When two assets share an id, the first one loaded is kept and later ones are skipped
            // with an error.
            if (_plantCache.ContainsKey(species.plantID))
            {
                Debug.LogError($"[PlantsDataManager] 重复 PlantID: {species.plantID}, 资产名: {species.name}");
                continue;
            }

            _plantCache.Add(species.plantID, species);
        }

        Debug.Log($"[PlantsDataManager] 初始化完成，共加载 {_plantCache.Count} 个 PlantConfig。");
    }

    /// <summary>
    /// 根据 ID 获取植物
    /// </summary>
    public PlantConfig GetPlantData(int plantId)
    {
        if (_plantCache == null || _plantCache.Count == 0)
        {
            Initialize();
        }

        if (_plantCache.TryGetValue(plantId, out var data))
        {
            return data;
        }

        Debug.LogError($"[PlantsDataManager] 未找到 plantID={plantId} 的 PlantConfig");
        return null;
    }
}
