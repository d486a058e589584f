/*
 * Builds a crop-ID lookup of render configs once, when the manager is created. It loads one asset
 * per row of the crops table and skips rows whose asset is missing. GetConfig then only reads that
 * dictionary.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Game;
using UnityEngine;

public class CropRenderConfigManager : MgrBase<CropRenderConfigManager>
{
    public List<CropRenderConfig> configsInInspector = new List<CropRenderConfig>();
    private readonly Dictionary<int, CropRenderConfig> _configByCropId = new Dictionary<int, CropRenderConfig>();

    protected override void OnCreateMgr()
    {
        InitConfigs();
    }

    private void InitConfigs()
    {
        _configByCropId.Clear();

        var allRows = RofManagerConfig.Instance.RofCropsTable.GetAllRow();

        foreach (var row in allRows)
        {
            // The path is built from the row ID: ID 12 loads "Config/12CropRenderConfig.asset".
            var asset= AssetManager.Instance.LoadAlwaysAsset<CropRenderConfig>("Config/"+row.ID+"CropRenderConfig.asset");
            if (asset == null)
            {
                Debug.Log($"[CropRenderConfigManager] 未找到 CropId={row.ID} 的渲染配置。");
                continue;
            }
            
            // The table row ID overrides whatever CropId the asset stored. A repeated row ID would
            // make Add throw and end InitConfigs before the later rows are loaded.
            asset.CropId = row.ID;
            _configByCropId.Add(row.ID, asset);
        }

        Debug.Log($"[CropRenderConfigManager] 初始化完成，共 {_configByCropId.Count} 个作物配置。");
    }

    public CropRenderConfig GetConfig(int cropId)
    {
        if (_configByCropId.TryGetValue(cropId, out var config))
        {
            return config;
        }

        // A null result means the crop had no asset at init time or was never in the table.
        Debug.LogWarning($"[CropRenderConfigManager] 未找到 CropId={cropId} 的渲染配置。");
        return null;
    }
}
