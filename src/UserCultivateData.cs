/*
 * Holds the cultivation state of one crop's planting cycle and turns it into a UI plant built from
 * prefabs under the render system's plant root. InitData picks a crop and calls NextStage.
 * NextStage folds the current stage's chosen growth options into compatibilities and base stats,
 * clears them, advances the stage index and seeds the next stage's option log. CalculatePlantStats
 * derives maturity from the stage index, and growth and health from the compatibilities.
 * GeneratePlantByMaturity maps maturity to a seed, development, growing or fruit builder; each
 * builder finds or creates named anchor objects and attaches PlantNode components.
 * PlantSkinDataProcess then copies every PlantNode into PlantSkinData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FJson;
using System.RandomPool;
using DG.Tweening;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Game;
using Game.Data;
using Game.User;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// All methods share the instance's mutable state: the stage index and option log drive the stats.
/// The generation methods read config for CurrCropId and write GameObjects under the plant root
/// instead of fields, so calling a builder again adds or rebuilds scene objects without changing
/// this data.
/// </summary>
public class UserCultivateData
{
    /// <summary>
    /// Crop id used to look up the crop table row, the plant prefab config and the growth option
    /// config. InitData sets it, and falls back to crop 0 when the requested id has no table row.
    /// </summary>
    public int CurrCropId;
    /// <summary>
    /// Zero-based stage index. InitData sets it to -1, and its NextStage call raises it to 0. It
    /// reaches the crop's stage count once the last stage is passed, which is what HasFinalStage
    /// tests. CalculatePlantStats divides it by the crop's StageCount to get maturity.
    /// </summary>
    public int CurrentStageIndex;
    /// <summary>
    /// Set from the crop row's BaseCost in InitData; no other shown method changes it.
    /// </summary>
    public int TotalCost;        // 整个当前种植周期累积上去的机会成本
    /// <summary>
    /// NextStage seeds this with -1 for options not yet chosen in the new stage.
    /// UpdateCompatibility skips such entries because -1 fails its index range check. In the shown
    /// code, only InitData creates the dictionary.
    /// </summary>
    [LiteDictionary]public LiteDictionary<GrowthOptionConfig.EType, int> GrowthOptionLog;  // Key: 生长选项类型, Value: 选中的选项索引
    /// <summary>
    /// UpdateCompatibility refills this on each NextStage with one entry per logged option that
    /// passes its checks. Each entry is the chosen option's offset divided by the largest offset,
    /// so no value exceeds 1. The list stays empty when the log is empty.
    /// </summary>
    public List<float> compatibilities = new();    // 各决策项对的契合度
    /// <summary>
    /// InitData seeds this from the crop row. UpdatePlantBaseData then replaces it with a new sum
    /// for each logged option.
    /// </summary>
    public PlantBaseData plantBaseData;    // 基础数值

    /// <summary>
    /// Menu data per option type for the current stage. UpdatePlantBaseData looks up every type
    /// present in GrowthOptionLog here, so each logged type needs an entry before NextStage runs.
    /// NextStage clears this together with the log.
    /// </summary>
    [LiteDictionary] public LiteDictionary<GrowthOptionConfig.EType, GrowthOptionConfig.GrowthOptionMenuData> GrowthOptionMenuDatas;
    
    // 皮肤数据
    public PlantSkinData PlantSkinData; // 用于保存植物的当前表现

    /// <summary>
    /// 更新生长选项日志
    /// </summary>
    /// <param name="growthOptionLogDict"></param>
    public void UpdateGrowthOptionLog(Dictionary<GrowthOptionConfig.EType, GrowthOptionConfig.GrowthOptionMenuData> growthOptionLogDict)
    {
        // Copies each menu's current index into the log. Types present in the argument are added
        // or overwritten, and types only in the log keep their previous value. GrowthOptionLog
        // must already exist, which InitData ensures.
        foreach (var key in growthOptionLogDict.Keys)
        {
            GrowthOptionLog[key] = growthOptionLogDict[key].CurIndex;
        }
    }

    /// <summary>
    /// 获取当前植物的品质等级
    /// </summary>
    /// <returns></returns>
    public EQualityLevel GetQualityLevel()
    {
        // Score and quality both come from the judge-score config. FinalScore below runs the same
        // score computation, so the two agree as long as plantBaseData and CurrCropId do not
        // change between calls.
        var score = GameConstConfig.Instance.JudgeScoreConfig.GetFinalScore(plantBaseData, CurrCropId);
        return GameConstConfig.Instance.JudgeScoreConfig.GetQuality(score);
    }
    /// <summary>
    /// 根据基础数据计算最终评分值
    /// </summary>
    public float FinalScore => GameConstConfig.Instance.JudgeScoreConfig.GetFinalScore(plantBaseData, CurrCropId);
    
    /// <summary>
    /// 切换生长阶段
    /// </summary>
    /// <returns></returns>
    public bool NextStage()
    {
        //------------------更新数据------------------
        // 植物属性数据计算
        // 兼容性数据计算
        UpdateCompatibility();
        // 植物基础属性值计算
        UpdatePlantBaseData();
        // ------------------更新数据------------------
        
        // 刷新数据，并进入下一个阶段
        GrowthOptionLog.Clear();
        // The log and menu data are cleared only after UpdateCompatibility and UpdatePlantBaseData
        // have read them, so the finished stage's choices are folded in before being dropped.
        // Clearing first would make both updates see nothing.
        GrowthOptionMenuDatas.Clear();
        // Example: with 4 stages the index goes 0, 1, 2, 3, 4. At 4, HasFinalStage is true, so no
        // options are seeded and the log stays empty.
        CurrentStageIndex++;
        if(!HasFinalStage())
        {
            foreach (var key in SingleScriptableObject<GrowthOptionConfig>.Instance.GetAvailableGrowthTypesForStage(CurrCropId, CurrentStageIndex))
            {
                // Seeding each available type with -1 marks it as unchosen. UpdateGrowthOptionLog
                // later overwrites it with the picked index, and a type still at -1 at the next
                // NextStage is dropped by UpdateCompatibility's range check.
                GrowthOptionLog[key] = -1;
            }
        }
        // Always returns true; the caller learns that the crop has run out of stages through
        // HasFinalStage.
        return true;
    }

    /// <summary>
    /// 当前是否为终末阶段
    /// </summary>
    /// <returns></returns>
    public bool HasFinalStage()
    {
        // Returns true once the index has moved past the last configured stage. With 3 stages
        // (indices 0 to 2) it is false at index 2 and true at 3. With no stages, any index of 0 or
        // more counts as final, because Count - 1 is -1.
        var stages = SingleScriptableObject<GrowthOptionConfig>.Instance.GetAllStageWithCropId(CurrCropId);
        return CurrentStageIndex > stages.Count - 1;
    }
    
    /// <summary>
    /// 初始植物数据
    /// </summary>
    public void InitData(int cropId)
    {
        // When the table has no row for the id, an error is logged and the whole initialisation
        // restarts with crop id 0, so the resulting state belongs to crop 0 and not to the
        // requested crop.
        var rofCrop = MgrBase<RofManagerConfig>.Instance.RofCropsTable.GetDataByID(cropId);
        if (rofCrop == null)
        {
            Debug.LogError("不存在指定植物，替换为缺省植物");
            InitData(0);
            return;
        }

        CurrCropId = cropId;
        // Starts at -1 so that the NextStage call at the end lands on stage 0. With the fresh
        // empty log, that call computes no compatibilities and adds no option deltas, then seeds
        // the options of stage 0.
        CurrentStageIndex = -1;
        TotalCost = rofCrop.BaseCost;
        GrowthOptionLog = new LiteDictionary<GrowthOptionConfig.EType, int>();
        // Base stats start from the crop row and grow through UpdatePlantBaseData at each later
        // stage change.
        plantBaseData = Game.Data.PlantBaseData.FromRofCrop(rofCrop);
        NextStage();
    }
    /// <summary>
    /// Creates the skin, stats and menu containers but not GrowthOptionLog. Methods that read or
    /// write the log expect it to be set, as InitData does.
    /// </summary>
    public UserCultivateData()
    {
        PlantSkinData = new PlantSkinData();
        plantBaseData = new PlantBaseData();
        GrowthOptionMenuDatas = new();
    }

    /// <summary>
    /// Picks one builder by maturity. Lettuce-type crops bypass the stage builders and are rebuilt
    /// as one scaled root. The other cases are separate if tests rather than else-if, but for stage
    /// counts above 1 their ranges do not overlap, so at most one builder runs. With 5 stages,
    /// maturity 0 seeds, 0.2 builds development, 0.4 to 0.8 grows and 1.0 fruits.
    /// </summary>
    public void GeneratePlantByMaturity()
    {
        Debug.Log($"[GeneratePlantByMaturity] 根据阶段生成植物，作物ID: {CurrCropId}, 当前阶段Index: {CurrentStageIndex}");

        //------------------生成植物------------------
        // -----数据准备-----
        var (maturity, growth, health) = CalculatePlantStats();
        
        // The crop's stage count n sets the thresholds below. 1f / n is the ceiling of the
        // development range: 0.2 for 5 stages. (n - 1) / n is the ceiling of the growing range:
        // 0.8 for 5 stages.
        var stagesForCrop = MgrBase<RofManagerConfig>.Instance.RofCropsTable.GetDataByID(CurrCropId).StageCount;
        // 成熟度以0.1为步幅，接近0.9时视为已成熟，强制为1.0
        if (Math.Abs(maturity - 0.9f) < 0.001f)
        {
            // Example: 10 stages at index 9 give floor(9) × 0.1 = 0.9. That value is raised to 1,
            // so it reaches FruitStage instead of the growing builder.
            maturity = 1;
        }

        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config != null && config.growthMode == PlantGrowthMode.LettuceType)
        {
            // Lettuce is rebuilt from scratch on each call. GenerateLettuce chooses the lettuce
            // stage with its own fixed maturity thresholds, not the stage-count thresholds used
            // below.
            ClearOldPlantInstances();
            GenerateLettuce(maturity, growth, health);
            return;
        }
        
        //阶段0：种子
        if (maturity <= 0f)
        {
            // SeedingStage clears the root itself with deferred Destroy. It stops before
            // instantiating anything if the seed prefab or its Seedling sprite is missing.
            SeedingStage();
        }
        
        //阶段1：幼苗
        if (maturity <= 1f / stagesForCrop && maturity > 0)
        {
            // Only the development builder is given an empty root here. The growing and fruit
            // builders add to whatever earlier calls left under the plant root, so the nodes they
            // can grow on depend on what was built before.
            ClearOldPlantInstances();
            DevelopmentStage();
        }

        //阶段2：生长中（含成熟前的最后一档，例如 5 个阶段时的 0.8）
        if (maturity <= (stagesForCrop - 1) / (float)stagesForCrop && maturity > 1f / stagesForCrop)
        {
            // Covers every maturity above the development ceiling up to (n - 1) / n; with 5 stages
            // that is 0.4, 0.6 and 0.8.
            GrowthingStage();
        }

        //阶段3：可收获
        if (maturity >= 1)
        {
            FruitStage();
        }
    }

    /// <summary>
    /// 计算当前植物的统计数据（成熟度、成长度、健康度）
    /// </summary>
    /// <returns>成熟度、成长度、健康度的元组</returns>
    public (float maturity, float growth, float health) CalculatePlantStats()
    {
        var sumStageCount = MgrBase<RofManagerConfig>.Instance.RofCropsTable.GetDataByID(CurrCropId).StageCount;
        // Example: 5 stages at index 3 give 3 / 5 × 10 = 6, so maturity 0.6. Index 4 gives 0.8,
        // and index 5 (past the last stage) gives 1.0. The floor keeps maturity on 0.1 steps, so
        // with 3 stages index 1 yields 0.3, not 0.333. An index of -1 yields a negative value,
        // which the dispatcher treats as the seed case.
        var maturity = Mathf.Floor((float)CurrentStageIndex / sumStageCount * 10f) * 0.1f; //成熟度仅以0.1为步幅
        float growth = 0;
        float health = 0;
        // At stage 0, growth and health stay 0 whatever the compatibilities hold. Otherwise growth
        // is the mean and health the minimum: [1.0, 0.5, 0.6] gives growth 0.7 and health 0.5. An
        // empty list also leaves both at 0.
        if (CurrentStageIndex != 0)
        {
            if (compatibilities is { Count: > 0 })
            {
                growth = compatibilities.Sum() / compatibilities.Count;
                health = compatibilities.Min();
            }
        }
        
        return (maturity, growth, health);
    }

    /// <summary>
    /// 封装当前植物的统计数据get
    /// </summary>
    /// <returns></returns>
    public GrowthValue GetGrowthValue()
    {
        // Returns the same values as CalculatePlantStats, packed into a GrowthValue. Nothing is
        // cached, so the crop table is read on every call.
        var (maturity, growth, health) = CalculatePlantStats();
        return new GrowthValue(){Maturity = maturity, Growth = growth, Health = health};
    }
    
    /// <summary>
    /// 生成过程中的辅助函数
    /// </summary>
    #region Generate Helpers

    // 从 PrefabSpriteConfig 里按阶段取 sprite（不含 atlas）
    private Sprite GetStageSprite(PrefabSpriteConfig config, E_GrowthStage stage)
    {
        // Returns the sprite of the first entry whose stage matches, skipping null entries. That
        // sprite may itself be null, and a later entry for the same stage is never consulted.
        if (config == null || config.stageSprites == null) return null;
        for (int i = 0; i < config.stageSprites.Length; i++)
        {
            var data = config.stageSprites[i];
            if (data != null && data.stage == stage)
            {
                return data.sprite;   // 可能为 null，调用方自己判断
            }
        }
        return null;
    }
    
    // 工具：在 PrefabSpriteConfig 里找到某个阶段的 StageSpriteData
    private StageSpriteData GetStageData(PrefabSpriteConfig cfg, E_GrowthStage stage)
    {
        if (cfg == null || cfg.stageSprites == null) return null;
        // Returns the first entry for the stage, or null. Unlike GetStageSprite, it returns a
        // matching entry even when that entry carries neither a sprite nor an atlas.
        return cfg.stageSprites.FirstOrDefault(s => s.stage == stage);
    }

    // 该阶段是否有可用的叶子资源（要么单张图，要么图集）
    private bool HasStageResource(PrefabSpriteConfig cfg, E_GrowthStage stage)
    {
        var data = GetStageData(cfg, stage);
        if (data == null) return false;

        // In single-sprite mode only the sprite counts; in atlas mode a sprite or an atlas is
        // enough. This matches the fallback order in GetRandomSpriteFromStageAtlas.
        if (cfg.isSingleSprite)
        {
            return data.sprite != null;
        }
        else
        {
            return data.sprite != null || data.atlas != null;
        }
    }
    
    // 尝试在场景里找到 type==Root 的 PlantNode
    private PlantNode FindRootNode()
    {
        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null) return null;

        // The search includes inactive objects and the plant root itself. It takes the first Root
        // in hierarchy order, so when several Root nodes exist, only the first is returned.
        var nodes = root.GetComponentsInChildren<PlantNode>(true);
        return nodes.FirstOrDefault(n => n.NodeType == PlantNodeType.Root);
    }

    /// <summary>
    /// 按名字在父节点下查找生长点挂点，找不到则创建一个
    /// </summary>
    public RectTransform GetOrCreateGrowthAnchor(
        RectTransform parentRT,
        int index,
        string prefix,
        Vector2 localPos,
        float rotationZ)
    {
        // Anchor names are the prefix plus the index, for example LeafPoint_3. They are unique
        // only per parent, so a root and a branch can each own a LeafPoint_3. Only direct children
        // are searched. A found anchor is returned as it is: localPos and rotationZ apply only
        // when a new anchor is created.
        string anchorName = $"{prefix}_{index}";
        // 尝试先按名字找子节点
        for (int i = 0; i < parentRT.childCount; i++)
        {
            var child = parentRT.GetChild(i);
            if (child.name == anchorName)
            {
                return child as RectTransform;
            }
        }

        // 兜底：没找到就自动创建一个，避免报错
        Debug.LogWarning($"[GetOrCreateGrowthAnchor] 未找到挂点: {anchorName}，将创建一个新的。父节点: {parentRT.name}");

        GameObject anchorGo = new GameObject(anchorName);
        var anchorRT = anchorGo.AddComponent<RectTransform>();
        // Passing false keeps the position, rotation and scale set next relative to the parent,
        // instead of preserving a world pose.
        anchorRT.SetParent(parentRT, false);
        anchorRT.localScale = Vector3.one;
        anchorRT.anchoredPosition = localPos;
        anchorRT.localRotation = Quaternion.Euler(0, 0, rotationZ);

        var parentNode = parentRT.GetComponent<PlantNode>();
        // The anchor gets its own PlantNode of type GrowthPoint, flagged as an anchor, so later
        // scans and PlantSkinDataProcess see it. Plant id, growth mode and stage are copied from
        // the parent's PlantNode, or default to 0, SingleStem and None when the parent has none.
        // inChildrenIndex records the growth point index.
        var anchorNode = anchorGo.AddComponent<PlantNode>();
        // 使用 PlantNode 的扩展 Init 方法
        anchorNode.InitRuntime(
            parentNode: parentNode,
            nodeType: PlantNodeType.GrowthPoint,
            plantID: parentNode != null ? parentNode.PlantID : 0,
            color: Color.white,
            growthMode: parentNode != null ? parentNode.GrowthMode : PlantGrowthMode.SingleStem,
            stage: parentNode != null ? parentNode.Stage : E_GrowthStage.None,
            variantIndex: 0,
            spriteIndex: 0,
            inChildrenIndex: index,
            isGrowthAnchor: true,
            displayName: anchorName
        );
        return anchorRT;
    }
    
    private Sprite GetRandomSpriteFromStageAtlas(PrefabSpriteConfig cfg, E_GrowthStage stage, out int index)
    {
        // The index stays 0 on every path that does not pick from an atlas: missing stage data,
        // single-sprite mode and the fallback to the single sprite.
        index = 0;

        var data = GetStageData(cfg, stage);
        if (data == null)
            return null;

        // 1）单图模式：只有一张 sprite，没有图集，直接用单图，返回索引0
        if (cfg.isSingleSprite)
        {
            return data.sprite;
        }

        // 2）图集模式：需要 atlas 里有图片
        if (data.atlas == null)
        {
            return data.sprite; // 没有图集就退回单张图
        }

        // The sprites are copied into a fresh array sized to spriteCount, and the random pick
        // below reads from that array. An atlas reporting no sprites yields null.
        int spriteCount = data.atlas.spriteCount;
        if (spriteCount <= 0)
            return null;

        // 取出 atlas 里的所有 Sprite
        var sprites = new Sprite[spriteCount];
        data.atlas.GetSprites(sprites);

        if (sprites == null || sprites.Length == 0)
            return null;

        // 随机选一个索引
        // The shared generator is used, so picks in the same frame differ. Range with int bounds
        // excludes the upper one, so the index always falls in [0, spriteCount).
        index = Random.Range(0, sprites.Length);
    
        // 返回对应的 sprite
        return sprites[index];
    }
    
    #endregion

    #region PlantingStage
    /// <summary>
    /// 种子阶段生成逻辑
    /// </summary>
    private void SeedingStage()
    {
        Debug.Log("[GeneratePlantByMaturity] 生成【种子阶段】(配置表驱动)");

        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null)
        {
            Debug.LogError("[SeedingStage] 无法获取植物根节点，生成中止！");
            return;
        }
        
        // --------------------------------
        // 1) 清空老的植物
        // --------------------------------
        for (int i = root.childCount - 1; i >= 0; --i)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist while
            // the seed is added below; the other clears in this class use DestroyImmediate.
            // Iterating from the last child keeps the indices valid.
            GameObject.Destroy(root.GetChild(i).gameObject);
        }

        // --------------------------------
        // 2) 通过 PlantsDataManager 取到 PlantConfig
        // --------------------------------
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError($"[SeedingStage] 未找到 PlantConfig，作物ID: {CurrCropId}");
            return;
        }
        
        // --------------------------------
        // 3) 实例化 Seed Prefab（完全来自配置表）
        // --------------------------------
        var seedPrefab = config.seedPrefab;
        if (seedPrefab == null)
        {
            Debug.LogError($"[SeedingStage] PlantConfig 中未配置 seedPrefab，作物ID: {CurrCropId}");
            return;
        }

        // --------------------------------
        // 3.5) 从 PlantConfig 里拿到 Seedling 阶段的 sprite（只允许单图）
        // --------------------------------
        var seedStage = E_GrowthStage.Seedling; // 种子阶段用这个枚举
        // Only the Seedling entry of seedSpriteConfig is used, and only its single sprite, never
        // an atlas. Without that sprite nothing is instantiated, so a misconfigured seed leaves
        // the root empty after the clear above.
        Sprite seedSprite = GetStageSprite(config.seedSpriteConfig, seedStage);

        if (seedSprite == null)
        {
            Debug.LogError($"[SeedingStage] PlantConfig 中 Seedling 阶段的 seed sprite 为空，作物ID: {CurrCropId}");
            return;
        }

        // The seed becomes a child of the plant root and is named after the config's plant id.
        var seedObj = GameObject.Instantiate(seedPrefab, root);
        var seedName = $"Seed_{config.plantID}";
        seedObj.name = seedName;

        // --------------------------------
        // 布局：根节点使用 anchoredPosition
        // --------------------------------
        var rt = seedObj.GetComponent<RectTransform>();
        if (rt == null)
            rt = seedObj.AddComponent<RectTransform>();

        // 锚点设为中心
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        // The seed is centred in the root with identity rotation and unit scale, so its placement
        // depends only on the pivot set below.
        rt.anchoredPosition3D = Vector3.zero;
        rt.localRotation = Quaternion.identity;
        rt.localScale = Vector3.one;
        
        // --------------------------------
        // 显示 Sprite（只用 seedSpriteConfig 的 Seedling）
        // --------------------------------
        var image = seedObj.GetComponent<Image>();
        if (image != null && seedSprite != null)
        {
            image.sprite = seedSprite;

            // 直接 NativeSize，pivot 使用 sprite 自身的 pivot
            rt.pivot = seedSprite.pivot / new Vector2(seedSprite.rect.width, seedSprite.rect.height);
            image.SetNativeSize();
        }
        else
        {
            Debug.LogWarning("[SeedingStage] Seed Prefab 上没有 Image 组件，sprite 将不会显示");
        }

        // --------------------------------
        // 挂载 PlantNode
        // --------------------------------
        var node = seedObj.GetComponent<PlantNode>();
        // The seed node has no parent node and inChildrenIndex -1, the same convention the root
        // nodes use.
        if (node == null)
            node = seedObj.AddComponent<PlantNode>();
        // 使用 PlantNode 的扩展 Init 方法
        node.InitRuntime(
            parentNode: null,
            nodeType: PlantNodeType.Seed,
            plantID: config.plantID,
            color: image != null ? image.color : Color.white,
            growthMode: config.growthMode,
            stage: seedStage,
            variantIndex: 0,
            spriteIndex: 0,
            inChildrenIndex: -1,
            isGrowthAnchor: false,
            displayName: seedName
        );

        Debug.Log($"[SeedingStage] 种子生成完成，NodeID(Guid): {node.NodeID}, DisplayName: {node.DisplayName}, plantID: {node.PlantID}, stage: {node.Stage}");
    }

    /// <summary>
    /// 幼苗阶段
    /// 根 -> 枝（Branch 生长点下） -> 叶（RootGrowthPoints 下的 Leaf 生长点下）
    /// 一切根据 maturity / growth / health 决定数量；
    /// 有 prefab 没图片时直接放弃对应结构。
    /// </summary>
    private void DevelopmentStage()
    {
        (float maturity, float growth, float health) = MgrBase<Account>.Instance.AccountGameData.CultivateData.CalculatePlantStats();
        // Both the plant config and the plant root are required. If either is missing, an error is
        // logged and nothing is built, leaving the root as cleared by the dispatcher.
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        
        Debug.Log($"[DevelopmentStage] 幼苗阶段生成开始: maturity={maturity}, growth={growth}, health={health}");

        if (config == null)
        {
            Debug.LogError($"[DevelopmentStage] 未找到 PlantConfig，作物ID: {CurrCropId}");
            return;
        }
        
        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null)
        {
            Debug.LogError("[DevelopmentStage] 无法获取植物根节点，生成中止！");
            return;
        }

        // 先统一把几个配置取出来
        E_GrowthStage stage = E_GrowthStage.Development;
        // Resources are checked for the Development stage only. Branches and leaves hang from the
        // root, so a config with branch or leaf art but no root art is rejected with an error. A
        // config with no art at all simply builds nothing.
        bool hasRootRes   = HasStageResource(config.rootSpriteConfig,   stage);
        bool hasBranchRes = HasStageResource(config.branchSpriteConfig, stage);
        bool hasLeafRes   = HasStageResource(config.leafSpriteConfig,   stage);

        //配置准确性检查：如果没有根，却有枝和叶，就出错
        if (!hasRootRes && (hasBranchRes || hasLeafRes))
        {
            Debug.LogError("[DevelopmentStage] 配置错误：Development 阶段没有 Root 资源，但配置了 Branch 或 Leaf 资源。请检查 PlantConfig。");
            return;
        }
        
        //如果没有Root就直接放弃生成，因为下面的Branch和Leaf的生成都依赖Root
        if (!hasRootRes)
        {
            Debug.Log("[DevelopmentStage] 本阶段 Root 无资源，不生成任何结构。");
            return;
        }

        // ----------------- 生成 / 更新 根 -----------------

        //检查配置
        if (config.rootPrefab == null)
        {
            Debug.LogError("[DevelopmentStage] rootPrefab 为空，无法生成根");
            return;
        }

        // 本阶段根的 sprite（只用 Development）
        Sprite devRootSprite = GetStageSprite(config.rootSpriteConfig, stage);
        if (devRootSprite == null)
        {
            Debug.LogError("[DevelopmentStage] Development 阶段 Root sprite 为空，无法生成根。");
            return;
        }
        
        PlantNode rootNode;
        
        // 是否有旧的 Root 节点
        var existingRootNode = FindRootNode();
        GameObject rootObj;
        RectTransform rootRT;
        Color rootColor = Color.white;

        if (existingRootNode != null)
        {
            //复用已有Root Prefab实例，只需替换Sprite即可
            rootObj = existingRootNode.gameObject;
            rootRT = rootObj.GetComponent<RectTransform>() ?? rootObj.AddComponent<RectTransform>();

            // An Image is preferred, then a SpriteRenderer. When neither is present, an Image is
            // added, so the reused root always ends up showing the Development sprite.
            var img = rootObj.GetComponent<Image>();
            var sr = rootObj.GetComponent<SpriteRenderer>();

            if (img != null)
            {
                img.sprite = devRootSprite;
                img.SetNativeSize();
                rootRT.pivot = devRootSprite.pivot / new Vector2(devRootSprite.rect.width, devRootSprite.rect.height);
                rootColor    = img.color;
            }
            else if (sr != null)
            {
                sr.sprite = devRootSprite;
                rootColor = sr.color;
            }
            else
            {
                img = rootObj.AddComponent<Image>();
                img.sprite = devRootSprite;
                img.SetNativeSize();
                rootRT.pivot = devRootSprite.pivot / new Vector2(devRootSprite.rect.width, devRootSprite.rect.height);
                rootColor    = img.color;
            }

            //修改Stage但保留NodeID
            existingRootNode.Stage = stage;

            rootRT.anchorMin = new Vector2(0.5f, 0.5f);
            rootRT.anchorMax = new Vector2(0.5f, 0.5f);
            rootRT.anchoredPosition3D = Vector3.zero;
            rootRT.localRotation = Quaternion.identity;

            Debug.Log("[DevelopmentStage] 复用旧 Root，替换为 Development 阶段 sprite。");
            
            rootObj.name = $"Root_{config.plantID}";
            rootNode = existingRootNode;
        }
        else
        {
            //没有旧 Root，实例化新的 Root
            rootObj = GameObject.Instantiate(config.rootPrefab, root);
            rootObj.name = $"Root_{config.plantID}";

            rootRT = rootObj.GetComponent<RectTransform>() ?? rootObj.AddComponent<RectTransform>();
            rootRT.anchorMin = new Vector2(0.5f, 0.5f);
            rootRT.anchorMax = new Vector2(0.5f, 0.5f);
            rootRT.pivot = new Vector2(0.5f, 0.5f);
            rootRT.anchoredPosition3D = Vector3.zero;
            rootRT.localRotation = Quaternion.identity;
            rootRT.localScale = Vector3.one;

            var img = rootObj.GetComponent<Image>();
            var sr  = rootObj.GetComponent<SpriteRenderer>();

            if (img != null)
            {
                img.sprite = devRootSprite;
                img.SetNativeSize();
                rootRT.pivot = devRootSprite.pivot / new Vector2(devRootSprite.rect.width, devRootSprite.rect.height);
                rootColor    = img.color;
            }
            else if (sr != null)
            {
                sr.sprite = devRootSprite;
                rootColor = sr.color;
            }

            // 使用 PlantNode 的扩展 Init 方法
            var newRootNode = rootObj.GetComponent<PlantNode>();
            if (newRootNode == null) newRootNode = rootObj.AddComponent<PlantNode>();
            newRootNode.InitRuntime(
                parentNode: null,
                nodeType: PlantNodeType.Root,
                plantID: config.plantID,
                color: rootColor,
                growthMode: config.growthMode,
                stage: stage,
                variantIndex: 0,
                spriteIndex: 0,
                inChildrenIndex: -1,
                isGrowthAnchor: false,
                displayName: rootObj.name
            );
            rootNode = newRootNode;
        }

        Debug.Log($"[DevelopmentStage] 根生成/更新完成, ID={rootNode.NodeID}");

        // ----------------- 生成 枝（挂到 RootGrowthPoints 的 Branch 生长点下） -----------------
        var branchNodes = new List<PlantNode>();

        // Branches are skipped for lettuce-type and corn-type crops even when branch art exists.
        // They also need a prefab, a branch sprite config and Development-stage branch resources.
        bool canGenerateBranches =
            config.branchPrefab != null &&
            config.growthMode != PlantGrowthMode.LettuceType &&
            config.growthMode != PlantGrowthMode.CornType &&
            config.branchSpriteConfig != null &&
            hasBranchRes;

        if (canGenerateBranches)
        {
            // 只从根的静态生长点里找 Branch 点
            var branchPointsOnRoot = config.rootGrowthPoints.FindAll(p => p.pointType == GrowthPointType.Branch);
            int branchPointCount = branchPointsOnRoot.Count;

            if (branchPointCount > 0)
            {
                // 使用 PlantGrowthConfig 计算枝条数量（考虑 branchType、growth 等）
                int plannedBranches = PlantGrowthConfig.Instance.GetBranchCount(
                    branchPointCount,   // 可用生长点总数
                    maturity,           // 成熟度
                    health,             // 健康度
                    growth);            // 成长度

                // 再根据空间收紧一下，不能大于生长点数量
                plannedBranches = Mathf.Clamp(plannedBranches, 0, branchPointCount);

                // The clamp keeps the count between 0 and the number of Branch points. For
                // example, GetBranchCount returning 7 with 4 Branch points yields 4, and a result
                // of 0 or less skips branch generation with a log message.
                if (plannedBranches > 0)
                {
                    Debug.Log($"[DevelopmentStage] 计划从根生成枝数量: {plannedBranches}");

                    // 预先配置权重池（按生长点上的 weight）
                    WeightRandomPool pool = new WeightRandomPool();
                    for (int i = 0; i < branchPointsOnRoot.Count; ++i)
                    {
                        // Pool keys are positions in branchPointsOnRoot and weights come from each
                        // point's weight field, so heavier points are more likely to get a branch.
                        pool.PutNode(i, branchPointsOnRoot[i].weight);
                    }

                    // 根据权重随机挑出要用哪些生长点来长枝
                    var chosenIndices = pool.RandomNodes(plannedBranches);
                    
                    //要求数量不为0时，上面就生成好这种枝了，所以这里可以不用判断是否为空
                    var atlas = config.branchSpriteConfig.stageSprites
                        .FirstOrDefault(s => s.stage == stage)?.atlas;

                    // 针对每一个被选中的生长点，实例化一个 Branch Prefab
                    foreach (int pointIndex in chosenIndices)
                    {
                        // The atlas is looked up once for all branches. Each branch's sprite is
                        // then chosen by name from a random variant, not by a random atlas index.
                        var pointData = branchPointsOnRoot[pointIndex];
                        // 不直接挂在根上，而是找/建 Anchor
                        var anchorRT = GetOrCreateGrowthAnchor(rootRT, pointIndex, "BranchPoint", pointData.localPosition, pointData.rotation);
                        var anchorGo = anchorRT.gameObject;

                        // 如果这个 Anchor 下已经有 Branch，就说明旧 Prefab 里已经画好了，跳过
                        var pre = anchorRT.GetComponentsInChildren<PlantNode>(true);
                        // If the pool returns the same index twice, the first pass has already
                        // placed a branch there, so the second is skipped. Skipped branches are
                        // not added to branchNodes, so their leaf points are not offered to the
                        // leaf step below.
                        bool hasBranch = pre.Any(n => n != null && n.NodeType == PlantNodeType.Branch);
                        if (hasBranch)
                        {
                            Debug.Log($"[DevelopmentStage] 生长点 {anchorGo.name} 已有 Branch，跳过重复生成。");
                            continue;
                        }

                        // 挂到 Anchor 下
                        var branchObj = GameObject.Instantiate(config.branchPrefab, anchorRT);
                        branchObj.name = $"Branch_{pointIndex}";

                        var branchRT = branchObj.GetComponent<RectTransform>();
                        if (branchRT == null) branchRT = branchObj.AddComponent<RectTransform>();

                        branchRT.anchoredPosition3D = Vector3.zero;
                        branchRT.localRotation = Quaternion.identity;
                        branchRT.localScale = Vector3.one;
                        
                        int chosenVariant = 0;
                        string spriteNameToUse = null;
                        // 保存 variant 对应的 branch sprite 名称和变体索引
                        if (
                            config.branchGrowthPointVariants != null &&
                            config.branchGrowthPointVariants.Count > 0)
                        {
                            // The variant is chosen uniformly, ignoring weights, and its index is
                            // stored on the node. Later stages use VariantIndex to find this
                            // branch's leaf, flower and fruit growth points, so the sprite and the
                            // point layout come from the same variant. With no variants, index 0
                            // is recorded and the prefab's own sprite stays.
                            chosenVariant = Random.Range(0, config.branchGrowthPointVariants.Count);
                            spriteNameToUse = config.branchGrowthPointVariants[chosenVariant].branchSpriteName;
                        }

                        var img = branchObj.GetComponent<Image>();
                        Color branchColor = Color.white;
                        // A branch gets a new sprite only when the atlas exists, the variant names
                        // a sprite and the atlas holds it. Otherwise the prefab's image stays and
                        // only its colour is recorded.
                        if (atlas != null && !string.IsNullOrEmpty(spriteNameToUse))
                        {
                            var s = atlas.GetSprite(spriteNameToUse);
                            if (s != null)
                            {
                                if (img != null)
                                {
                                    img.sprite = s;
                                    // 分支的像素不规则，不用和根图一样的纹素设置，直接native size
                                    img.SetNativeSize();
                                    branchRT.pivot = s.pivot / new Vector2(s.rect.width, s.rect.height);
                                    branchColor   = img.color;
                                }
                                else
                                {
                                    var sr = branchObj.GetComponent<SpriteRenderer>();
                                    if (sr != null)
                                    {
                                        sr.sprite = s;
                                        branchColor = sr.color;
                                    }
                                }
                            }
                            else
                            {
                                Debug.LogWarning($"[DevelopmentStage] Branch 图集找不到 sprite: {spriteNameToUse}");
                            }
                        }
                        else if (img != null)
                        {
                            branchColor = img.color;
                        }

                        // 挂 PlantNode 并记录 variant
                        var branchNodeComp = branchObj.GetComponent<PlantNode>();
                        if (branchNodeComp == null) branchNodeComp = branchObj.AddComponent<PlantNode>();
                        var parentNode = anchorGo.GetComponent<PlantNode>();
                        // 使用 PlantNode 的扩展 Init 方法
                        branchNodeComp.InitRuntime(
                            parentNode: parentNode,
                            nodeType: PlantNodeType.Branch,
                            plantID: config.plantID,
                            color: branchColor,
                            growthMode: config.growthMode,
                            stage: stage,
                            variantIndex: chosenVariant,
                            spriteIndex: 0,
                            inChildrenIndex: pointIndex,
                            isGrowthAnchor: false,
                            displayName: branchObj.name
                        );

                        // Only branches created in this call are collected; they supply the branch
                        // leaf points for the leaf step below.
                        branchNodes.Add(branchNodeComp);
                        Debug.Log($"[DevelopmentStage] 枝生成完成，挂在根生长点 Anchor '{anchorGo.name}' 上, " +
                                  $"ID={branchNodeComp.NodeID}, AnchorPos={anchorRT.anchoredPosition}");
                    }
                }
                else
                {
                    Debug.Log("[DevelopmentStage] 计算的枝数量为 0，本阶段不生成枝。");
                }
            }
            else
            {
                Debug.Log("[DevelopmentStage] 根上没有配置 Branch 生长点，本阶段不生成枝。");
            }
        }
        else
        {
            Debug.Log("[DevelopmentStage] 本阶段 Branch 无资源或未启用，本阶段不生成枝。");
        }

        // ----------------- 生成 叶（挂到 Leaf 类型的 GrowthPoint 下） -----------------
        bool canGenerateLeaves = config.leafPrefab != null && config.leafSpriteConfig != null && hasLeafRes;

        // Leaves need a prefab, a sprite config and Development-stage leaf resources. When any is
        // missing, the leaf step is skipped and the root and branches already built stay as they
        // are.
        if (!canGenerateLeaves)
        {
            Debug.Log("[DevelopmentStage] 本阶段 Leaf 无资源或未启用，本阶段不生成叶。");
            return;
        }
        // 所有 Leaf 生长点候选：挂载节点 + 对应的 Transform + 生长点数据 + 原 index + 候选唯一 id
        var leafCandidates = new List<(PlantNode parentNode, Transform parentTransform, GrowthPointData pointData, int pointIndex, int candidateId)>();
        // candidateId comes from a counter that rises with each Add, so it always equals the
        // candidate's position in the list. The pool key i below is therefore the same number.
        int leafCandidateCounter = 0;

        // ① 原始根上的 Leaf 生长点
        for (int i = 0; i < config.rootGrowthPoints.Count; i++)
        {
            var p = config.rootGrowthPoints[i];
            if (p.pointType != GrowthPointType.Leaf)
                continue;

            // Root leaf points keep their index in the full rootGrowthPoints list, so LeafPoint_i
            // names match those that GenerateMoreLeavesInGrowthStage looks up later, which also
            // uses the full-list index.
            leafCandidates.Add((rootNode, rootRT, p, i, leafCandidateCounter));
            leafCandidateCounter++;
        }

        // ② 已生成的枝条上的 Leaf 生长点
        foreach (var branchNode in branchNodes)
        {
            Transform branchTransform = branchNode.transform;

            // 通过 VariantIndex 拿到它使用的那一段生长点模板
            int variantIndex = branchNode.VariantIndex;
            // A branch whose VariantIndex is out of range contributes no leaf points. When
            // variants exist, the index chosen when the branch was built is always in range.
            if (config.branchGrowthPointVariants != null &&
                variantIndex >= 0 && variantIndex < config.branchGrowthPointVariants.Count)
            {
                var variant = config.branchGrowthPointVariants[variantIndex];

                for (int i = 0; i < variant.growthPoints.Count; i++)
                {
                    var p = variant.growthPoints[i];
                    if (p.pointType != GrowthPointType.Leaf)
                        continue;

                    leafCandidates.Add((branchNode, branchTransform, p, i, leafCandidateCounter));
                    leafCandidateCounter++;
                }
            }
        }

        if (leafCandidates.Count == 0)
        {
            Debug.Log("[DevelopmentStage] 没有任何 Leaf 生长点，本阶段不生成叶。");
            return;
        }

        // 这里用候选总数当作「可用生长点数」，用于从 PlantGrowthConfig 算叶子数量
        int leafPointCount = leafCandidates.Count;
        // The leaf count is driven by the candidate points actually available: root leaf points
        // plus those on branches just created. Example: 3 root points and two branches with 2
        // points each give 7 candidates, and the result is clamped to the range 0 to 7.
        int plannedLeaves = PlantGrowthConfig.Instance.GetLeafCount(
            leafPointCount,     // 可用生长点总数
            maturity,           // 成熟度
            health,             // 健康度
            growth);            // 成长度
        plannedLeaves = Mathf.Clamp(plannedLeaves, 0, leafPointCount);

        if (plannedLeaves <= 0)
        {
            Debug.Log("[DevelopmentStage] 计算的叶数量为 0，本阶段不生成叶。");
            return;
        }

        Debug.Log($"[DevelopmentStage] 计划生成叶数量: {plannedLeaves}");

        // 按权重随机抽取 plannedLeaves 个“唯一的生长点”
        var leafPool = new WeightRandomPool();
        for (int i = 0; i < leafCandidates.Count; i++)
        {
            var p = leafCandidates[i].pointData;
            leafPool.PutNode(i, p.weight);
        }

        var chosenLeafCandidateIndices = leafPool.RandomNodes(plannedLeaves);

        // 防止同一个生长点被重复实例化（Pool 可能抽到同一个 id 多次）
        var usedLeafCandidateIds = new HashSet<int>();

        // 再把选中的候选实例化成真正的叶子
        foreach (int candidateIndex in chosenLeafCandidateIndices)
        {
            var candidate = leafCandidates[candidateIndex];

            var parentNode     = candidate.parentNode;
            var parentTransform= candidate.parentTransform;
            var pointData      = candidate.pointData;
            int pointIndex     = candidate.pointIndex;      // 该模板里的 index，用于命名/连线
            int candidateId    = candidate.candidateId;     // 候选唯一 id

            // The set is keyed by candidateId, so if RandomNodes returns an index more than once,
            // only its first occurrence makes a leaf. In that case fewer leaves than plannedLeaves
            // are created.
            if (usedLeafCandidateIds.Contains(candidateId))
                continue;

            usedLeafCandidateIds.Add(candidateId);

            // 确保 parentTransform 是 RectTransform
            var parentRT = parentTransform as RectTransform;
            // Ensures the parent can be passed as a RectTransform to the anchor lookup below.
            if (parentRT == null)
            {
                parentRT = parentTransform.gameObject.AddComponent<RectTransform>();
            }

            // 不直接挂在父节点上，而是找/建 Anchor
            var anchorRT = GetOrCreateGrowthAnchor(parentRT, pointIndex, "LeafPoint", pointData.localPosition, pointData.rotation);
            var anchorGo = anchorRT.gameObject;

            var leafObj = GameObject.Instantiate(config.leafPrefab, anchorRT);
            leafObj.name = $"Leaf_{pointIndex}";

            var leafRT = leafObj.GetComponent<RectTransform>();
            if (leafRT == null)
            {
                leafRT = leafObj.AddComponent<RectTransform>();
            }

            // 相对于 Anchor 的本地 Transform，始终归零
            leafRT.anchoredPosition3D = Vector3.zero;
            leafRT.localRotation = Quaternion.identity;
            leafRT.localScale = Vector3.one;


            Sprite chosenSprite;
            int chosenAtlasIndex;
            // Each leaf draws its own random atlas sprite. chosenAtlasIndex is stored as the
            // node's sprite index, so the exact sprite can be identified later; outside atlas mode
            // it is 0.
            chosenSprite = GetRandomSpriteFromStageAtlas(config.leafSpriteConfig, stage, out chosenAtlasIndex);

            Color leafColor = Color.white;
            var img = leafObj.GetComponent<Image>();
            if (chosenSprite != null)
            {
                if (img != null)
                {
                    img.sprite = chosenSprite;
                    img.SetNativeSize();
                    leafRT.pivot = chosenSprite.pivot / new Vector2(chosenSprite.rect.width, chosenSprite.rect.height);
                    leafColor = img.color;
                }
                else
                {
                    var sr = leafObj.GetComponent<SpriteRenderer>();
                    if (sr != null)
                    {
                        sr.sprite = chosenSprite;
                        leafColor = sr.color;
                    }
                }
            }
            else
            {
                // With no sprite, the instantiated leaf still stays in place with the prefab's
                // image; only a warning is logged.
                Debug.LogWarning("[DevelopmentStage] leafSprite 为空");
                
                if (img != null) leafColor = img.color;
            }

            // 挂 PlantNode
            var leafNode = leafObj.GetComponent<PlantNode>();
            if (leafNode == null) leafNode = leafObj.AddComponent<PlantNode>();

            // The leaf's parent node is the anchor, not the root or branch; the anchor's own
            // PlantNode links back to that root or branch.
            var anchorNode = anchorGo.GetComponent<PlantNode>();
            // 使用 PlantNode 的扩展 Init 方法
            leafNode.InitRuntime(
                anchorNode,
                PlantNodeType.Leaf,
                config.plantID,
                leafColor, 
                config.growthMode, 
                stage, 
                0, 
                chosenAtlasIndex, 
                pointIndex,
                false,
                leafObj.name
            );

            Debug.Log(
                $"[DevelopmentStage] 叶生成完成，父节点: {parentNode.NodeType}({parentNode.NodeID}), " +
                $"挂点: {anchorGo.name}, AnchorPos={anchorRT.anchoredPosition}");
        }

        Debug.Log("[DevelopmentStage] 幼苗阶段生成结束");
    }
    

    /// <summary>
    /// 生长中阶段生成逻辑
    /// </summary>
    private void GrowthingStage()
    {
        Debug.Log("[GrowthingStage] 进入 Growth 阶段生成逻辑");

        //检查根节点是否存在
        if (MgrMonoBase<RenderSystem>.Instance.plantRoot == null)
        {
            Debug.LogError("[GrowthingStage] 无法获取植物根节点，生成中止！");
            return;
        }
        
        // 依然要用到统计数据
        var (maturity, growth, health) = CalculatePlantStats();

        // 使用当前作物的配置表
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError($"[GrowthingStage] 未找到 PlantConfig，作物ID: {CurrCropId}");
            return;
        }
        //--------------生成或者替换根------------
        // 如果根表里配置了 Growth 阶段的根 sprite，就把已有根图片换成 Growth 阶段的
        if (config.rootSpriteConfig != null && HasStageResource(config.rootSpriteConfig, E_GrowthStage.Growth))
        {
            // When configured, the Growth-stage root sprite replaces the current one in place,
            // keeping the Root object, its children and its anchors. A root config with only an
            // atlas passes HasStageResource but yields no sprite here, so nothing changes.
            var growthRootSprite = GetStageSprite(config.rootSpriteConfig, E_GrowthStage.Growth);
            if (growthRootSprite != null)
            {
                // FindRootNode returns only the first Root, so only that one changes. Without a
                // Root, a warning is logged and the leaf and flower steps below still run.
                var rootNode = FindRootNode();
                if (rootNode != null)
                {
                    var rootGo = rootNode.gameObject;
                    var rootRT = rootGo.GetComponent<RectTransform>();
                    if (rootRT == null)
                    {
                        rootRT = rootGo.AddComponent<RectTransform>();
                    }

                    var img = rootGo.GetComponent<Image>();
                    var sr = rootGo.GetComponent<SpriteRenderer>();
                    Color rootColor = Color.white;

                    if (img != null)
                    {
                        img.sprite = growthRootSprite;
                        img.SetNativeSize();
                        rootRT.pivot = growthRootSprite.pivot /
                                       new Vector2(growthRootSprite.rect.width, growthRootSprite.rect.height);
                        rootColor = img.color;
                    }
                    else if (sr != null)
                    {
                        sr.sprite = growthRootSprite;
                        rootColor = sr.color;
                    }
                    else
                    {
                        // 没挂过 Image，就现场加一个（兜底）
                        var tmpImg = rootGo.AddComponent<Image>();
                        tmpImg.sprite = growthRootSprite;
                        tmpImg.SetNativeSize();
                        rootRT.pivot = growthRootSprite.pivot /
                                       new Vector2(growthRootSprite.rect.width, growthRootSprite.rect.height);
                        rootColor = tmpImg.color;
                    }

                    // 更新阶段信息
                    rootNode.Stage      = E_GrowthStage.Growth;
                    // Unlike the development builder's reuse path, this replacement also stores
                    // the renderer colour on the node.
                    rootNode.NodeColor  = rootColor;

                    Debug.Log("[GrowthingStage] Root sprite 替换为 Growth 阶段资源。");
                }
                else
                {
                    Debug.LogWarning("[GrowthingStage] 尝试替换 Root sprite 时未找到 Root 节点。");
                }
            }
        }

        //--------------生成或者替换叶子------------
        // 叶子：有 leafSpriteConfig 且有 Growth 阶段资源时，在现有结构上继续长，
        if (config.growthMode != PlantGrowthMode.LettuceType)
        {
            // For crops other than lettuce, new leaves need Growth-stage leaf art. Flowers are
            // always attempted and do their own resource check.
            if (
                config.leafSpriteConfig != null &&
                HasStageResource(config.leafSpriteConfig, E_GrowthStage.Growth))
            {
                GenerateMoreLeavesInGrowthStage(maturity, growth, health);
            }
            else
            {
                Debug.Log("[GrowthingStage] Growth 阶段 Leaf 无资源，不追加新叶。");
            }

            //--------------生成花------------
            GenerateTomatoFlowersInGrowthStage(maturity, growth, health);
        }
        
        // Lettuce crops get no extra leaves or flowers here; GenerateLettuce rebuilds the whole
        // plant instead.
        if (config.growthMode == PlantGrowthMode.LettuceType)
        {
            // Lettuce 类型在 Growth 阶段继续刷新生菜 Root 尺寸
            GenerateLettuce(maturity, growth, health);
        }

        Debug.Log("[GrowthingStage] Growth 阶段生成逻辑结束");
    }

    /// <summary>
    /// 生菜类型：用 rootPrefab + rootSpriteConfig 生成/刷新生菜
    /// </summary>
    private void GenerateLettuce(float maturity, float growth, float health)
    {
        Debug.Log($"[GenerateLettuce] 生菜类型植物生成，maturity={maturity:0.00}, growth={growth:0.00}, health={health:0.00}");

        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null)
        {
            Debug.LogError("[GenerateLettuce] 无法获取植物根节点，生成中止！");
            return;
        }

        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError($"[GenerateLettuce] 未找到 PlantConfig，作物ID: {CurrCropId}");
            return;
        }

        if (config.rootPrefab == null)
        {
            Debug.LogError("[GenerateLettuce] LettuceType 需要配置 rootPrefab 作为整株生菜的表现。");
            return;
        }

        // 1) 清掉旧的生菜实例（类似 SeedingStage 的做法）
        for (int i = root.childCount - 1; i >= 0; --i)
        {
            // DestroyImmediate removes the old children at once, so the new lettuce is the only
            // child afterwards. Iterating from the last index keeps the indices valid as the child
            // list shrinks.
            GameObject.DestroyImmediate(root.GetChild(i).gameObject);
        }

        // 2) 根据 maturity 推算当前阶段
        //    maturity 是 0~1，0 为种子，0.3 及以下为发育期，1 以下为生长中，1 为成熟
        E_GrowthStage stage;
        // Example: maturity 0.2 gives Development, 0.3 still counts as Development, 0.6 gives
        // Growth, and 1.0 (including a 0.9 raised to 1 by the dispatcher) gives Maturity. These
        // thresholds are fixed and do not depend on the crop's stage count.
        if (maturity <= 0f)
        {
            // 还在种子里
            stage = E_GrowthStage.Seedling;
        }
        else if(maturity <= 0.3f)
        {
            // 还没熟，属于发育期
            stage = E_GrowthStage.Development;
        }
        else if(maturity < 1f)
        {
            stage = E_GrowthStage.Growth;
        }
        else
        {
            // 成熟及以上
            stage = E_GrowthStage.Maturity;
        }

        // 3) 取当前阶段的生菜 sprite
        Sprite stageSprite = GetStageSprite(config.rootSpriteConfig, stage);
        // Without a sprite for the stage, the prefab's own image is kept and only its colour is
        // read.
        if (stageSprite == null)
        {
            Debug.LogWarning($"[GenerateLettuce] rootSpriteConfig 阶段 {stage} 没有 sprite，将使用 prefab 上原有图。");
        }

        // 4) 根据 maturity / health / growth 计算一个缩放值（Bigger → 尺寸变化）
        float lettuceSizeScale = PlantGrowthConfig.Instance.GetRootSize(maturity, health, growth);

        // 5) 生成生菜 Root 实例（整株生菜）
        var lettuceObj = GameObject.Instantiate(config.rootPrefab, root);
        lettuceObj.name = $"Lettuce_{config.plantID}_{stage}";

        var rt = lettuceObj.GetComponent<RectTransform>();
        if (rt == null)
            rt = lettuceObj.AddComponent<RectTransform>();

        // 和 Seed / Root prefab 一样：居中 + 根节点用 AnchoredPosition
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
        // This centred pivot is replaced by the sprite's pivot on the Image path, so the scale
        // from GetRootSize is then applied around the sprite's pivot.
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition3D = Vector3.zero;
        rt.localRotation = Quaternion.identity;
        rt.localScale = Vector3.one * lettuceSizeScale;     // ★ 通过 Scale 体现大小变化

        // 6) 把阶段特定的 sprite 贴到这株生菜上
        Color rootColor = Color.white;
        var img = lettuceObj.GetComponent<Image>();
        if (stageSprite != null)
        {
            if (img != null)
            {
                img.sprite = stageSprite;
                img.SetNativeSize();
                // pivot 用 sprite 自身的 pivot
                rt.pivot = stageSprite.pivot / new Vector2(stageSprite.rect.width, stageSprite.rect.height);
                rootColor = img.color;
            }
            else
            {
                var sr = lettuceObj.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    sr.sprite = stageSprite;
                    rootColor = sr.color;
                }
            }
        }
        else if (img != null)
        {
            rootColor = img.color;
        }

        // 7) 挂 PlantNode
        var rootNode = lettuceObj.GetComponent<PlantNode>();
        if (rootNode == null)
            rootNode = lettuceObj.AddComponent<PlantNode>();
        // 使用 PlantNode 的扩展 Init 方法
        rootNode.InitRuntime(
            parentNode: null,
            nodeType: PlantNodeType.Root,
            plantID: config.plantID,
            color: rootColor,
            growthMode: config.growthMode,
            stage: stage,
            variantIndex: 0,
            spriteIndex: 0,
            inChildrenIndex: -1,
            isGrowthAnchor: false,
            displayName: lettuceObj.name
        );

        Debug.Log($"[GenerateLettuce] 生菜生成完成，阶段={stage}, 尺寸Scale={lettuceSizeScale:0.00}, NodeID={rootNode.NodeID}");
    }
    
    /// <summary>
    /// 在 Growth 阶段继续在「剩余空的叶生长点」上长出新叶子，
    /// 新叶子只使用节点配置表 leafSpriteConfig 的 Growth 阶段资源。
    /// </summary>
    private void GenerateMoreLeavesInGrowthStage(float maturity, float growth, float health)
    {
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError("[GenerateMoreLeavesInGrowthStage] 未找到 PlantConfig");
            return;
        }

        if (config.leafPrefab == null || config.leafSpriteConfig == null)
        {
            Debug.Log("[GenerateMoreLeavesInGrowthStage] 未配置 LeafPrefab 或 leafSpriteConfig，本阶段不生成额外叶子。");
            return;
        }

        E_GrowthStage stage = E_GrowthStage.Growth;
        
        int leafSpriteIndex = 0;
        // One sprite is picked for the whole call, so every leaf added here shares the same sprite
        // and sprite index. If the atlas pick yields nothing, the stage's single sprite is used
        // instead.
        Sprite leafSprite = GetRandomSpriteFromStageAtlas(config.leafSpriteConfig, stage, out leafSpriteIndex);
        
        if (leafSprite == null)
        {
            // 兜底：直接从 Growth 阶段配置里拿首张
            leafSprite = GetStageSprite(config.leafSpriteConfig, stage);
        }

        if (leafSprite == null)
        {
            Debug.LogWarning("[GenerateMoreLeavesInGrowthStage] Growth 阶段找不到叶子 sprite，不生成额外叶子。");
            return;
        }

        // 扫描场景里现有的 PlantNode
        var allNodes = MgrMonoBase<RenderSystem>.Instance.plantRoot.GetComponentsInChildren<PlantNode>(true);
        // The node list is taken before any anchors are created below, so anchors made during the
        // scan are not scanned themselves. The plant root must exist at this point, which
        // GrowthingStage checked.
        if (allNodes == null || allNodes.Length == 0)
        {
            Debug.LogWarning("[GenerateMoreLeavesInGrowthStage] 场景中没有任何 PlantNode，无法长更多叶子。");
            return;
        }

        // Existing leaves are counted over the whole plant, including those from the development
        // stage, and subtracted from the target below.
        int existingLeafCount = allNodes.Count(n => n.NodeType == PlantNodeType.Leaf);

        // 收集所有 Leaf 生长点候选：挂载节点 + 对应的 Transform + 生长点数据 + 原 index + 候选唯一 id
        var leafCandidates = new List<(PlantNode parentNode, RectTransform parentTransform, GrowthPointData pointData, int pointIndex, int candidateId)>();
        int leafCandidateCounter = 0;

        // ① 根节点上的 Leaf 生长点
        foreach (var rootNode in allNodes)
        {
            if (rootNode.NodeType != PlantNodeType.Root)
                continue;

            RectTransform rootRTLocal = rootNode.transform as RectTransform;
            if (rootRTLocal == null)
            {
                rootRTLocal = rootNode.gameObject.AddComponent<RectTransform>();
            }

            // Every Root node in the list is scanned against the same root growth point list.
            for (int i = 0; i < config.rootGrowthPoints.Count; i++)
            {
                var p = config.rootGrowthPoints[i];
                if (p.pointType != GrowthPointType.Leaf)
                    continue;

                // ✔ 如果这个 Anchor 下已经长了叶子，就别在这挂新叶了
                var anchorRT = GetOrCreateGrowthAnchor(rootRTLocal, i, "LeafPoint", p.localPosition, p.rotation);
                var existingLeaves = anchorRT.GetComponentsInChildren<PlantNode>(true)
                    .Where(n => n != null && n.NodeType == PlantNodeType.Leaf)
                    .ToArray();

                if (existingLeaves.Length > 0)
                {
                    continue;
                }

                leafCandidates.Add((rootNode, rootRTLocal, p, i, leafCandidateCounter));
                leafCandidateCounter++;
            }
        }

        // ② 枝条上的 Leaf 生长点（挂在每一根已有的枝下）
        foreach (var branchNode in allNodes)
        {
            if (branchNode.NodeType != PlantNodeType.Branch)
                continue;

            RectTransform branchRTLocal = branchNode.transform as RectTransform;
            if (branchRTLocal == null)
            {
                branchRTLocal = branchNode.gameObject.AddComponent<RectTransform>();
            }

            int variantIndex = branchNode.VariantIndex;
            if (config.branchGrowthPointVariants != null &&
                variantIndex >= 0 && variantIndex < config.branchGrowthPointVariants.Count)
            {
                var variant = config.branchGrowthPointVariants[variantIndex];

                for (int i = 0; i < variant.growthPoints.Count; i++)
                {
                    var p = variant.growthPoints[i];
                    if (p.pointType != GrowthPointType.Leaf)
                        continue;

                    // ✔ 同样检查当前 Anchor 下是否已经有 Leaf
                    var anchorRT = GetOrCreateGrowthAnchor(branchRTLocal, i, "LeafPoint", p.localPosition, p.rotation);
                    var existingLeaves = anchorRT.GetComponentsInChildren<PlantNode>(true)
                        .Where(n => n != null && n.NodeType == PlantNodeType.Leaf)
                        .ToArray();

                    if (existingLeaves.Length > 0)
                    {
                        continue;
                    }

                    leafCandidates.Add((branchNode, branchRTLocal, p, i, leafCandidateCounter));
                    leafCandidateCounter++;
                }
            }
        }

        // 如果所有生长点都被占光了，就没有“空”的叶柄可用 → 直接不生成
        if (leafCandidates.Count == 0)
        {
            Debug.Log("[GenerateMoreLeavesInGrowthStage] 没有空闲的 Leaf 生长点，本阶段不生成额外叶子。");
            return;
        }

        // 从 PlantGrowthConfig 计算「理论上」应有的叶子数量
        // 使用所有 Root / Branch 上原本的 Leaf 生长点数量作为「生长点容量」
        int totalLeafPointCapacity = 0;

        // 1) Root 上的 Leaf 生长点数量
        totalLeafPointCapacity += config.rootGrowthPoints.Count(gp => gp.pointType == GrowthPointType.Leaf);

        // 2) 所有 Branch 变体上的 Leaf 生长点数量（各分支段）
        if (config.branchGrowthPointVariants != null)
        {
            // Capacity is a total taken from the config, not from the points present in the scene:
            // each variant counts once, however many branches use it. Example: 3 root leaf points
            // plus variants with 2 and 4 leaf points give 9.
            foreach (var variantCfg in config.branchGrowthPointVariants)
            {
                totalLeafPointCapacity += variantCfg.growthPoints.Count(gp => gp.pointType == GrowthPointType.Leaf);
            }
        }

        // 使用「理论 Leaf 生长点总数」来算一次目标叶数量
        int targetLeafTotalCount = PlantGrowthConfig.Instance.GetLeafCount(
            totalLeafPointCapacity,   // Leaf 生长点总容量
            maturity,                 // 当前成熟度
            health,                   // 当前健康度
            growth);                  // 当前成长度

        // 真正要「新增」的叶子数量 = 目标叶数量 - 已有叶子数量
        int plannedLeaves = Mathf.Max(0, targetLeafTotalCount - existingLeafCount);

        // 再收紧一下，不能大于「当前还空着的叶柄候选数量」
        plannedLeaves = Mathf.Clamp(plannedLeaves, 0, leafCandidates.Count);

        // Example: a target of 6 with 4 existing leaves plans 2 new ones. If only 1 empty point is
        // left, the clamp reduces that to 1. A target at or below the existing count adds none.
        if (plannedLeaves <= 0)
        {
            Debug.Log(
                $"[GenerateMoreLeavesInGrowthStage] 当前已有叶 {existingLeafCount}，目标 {targetLeafTotalCount}，" +
                "无空闲点或无需新增叶。");
            return;
        }

        Debug.Log($"[GenerateMoreLeavesInGrowthStage] 计划生成额外叶数量: {plannedLeaves}");

        // 按节点权重做随机，但每次抽到的都是一个「未被占用的生长点候选」
        var leafPool = new WeightRandomPool();
        for (int i = 0; i < leafCandidates.Count; i++)
        {
            var p = leafCandidates[i].pointData;
            leafPool.PutNode(i, p.weight);
        }

        var chosenCandidateIndices = leafPool.RandomNodes(plannedLeaves);

        // 防止同一个候选被重复实例化（Pool 可能抽到同一个 id 多次）
        var usedCandidateIds = new HashSet<int>();

        foreach (int candidateIndex in chosenCandidateIndices)
        {
            var candidate = leafCandidates[candidateIndex];

            var parentNode = candidate.parentNode;
            var parentTransform = candidate.parentTransform;
            var pointData = candidate.pointData;
            int pointIndex = candidate.pointIndex;         // 原始 index，仅用于命名
            int candidateId = candidate.candidateId;       // 候选唯一 id

            // The same candidateId de-duplication as in DevelopmentStage; candidateId again equals
            // the candidate's list position.
            if (usedCandidateIds.Contains(candidateId))
                continue;

            usedCandidateIds.Add(candidateId);

            // ✔ 找/建 Anchor
            var anchorRT = GetOrCreateGrowthAnchor(parentTransform, pointIndex, "LeafPoint", pointData.localPosition, pointData.rotation);
            var anchorGo = anchorRT.gameObject;

            // 实例化新叶子
            var leafObj = GameObject.Instantiate(config.leafPrefab, anchorRT);
            // The Leaf_Growth_ prefix distinguishes these leaves from the Leaf_ ones made in the
            // development stage. Both have NodeType Leaf and are counted together by the next
            // call.
            leafObj.name = $"Leaf_Growth_{pointIndex}";

            var leafRT = leafObj.GetComponent<RectTransform>();
            if (leafRT == null)
            {
                leafRT = leafObj.AddComponent<RectTransform>();
            }

            // 相对于 Anchor 的 Transform 一律归零
            leafRT.anchoredPosition3D = Vector3.zero;
            leafRT.localRotation = Quaternion.identity;
            leafRT.localScale = Vector3.one;

            Color leafColor = Color.white;
            var img = leafObj.GetComponent<Image>();
            // leafSprite is non-null at this point, so unlike the development leaves, every leaf
            // here is given the chosen sprite whenever an Image or SpriteRenderer is present.
            if (img != null)
            {
                img.sprite = leafSprite;
                img.SetNativeSize();
                leafRT.pivot = leafSprite.pivot / new Vector2(leafSprite.rect.width, leafSprite.rect.height);
                leafColor = img.color;
            }
            else
            {
                var sr = leafObj.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    sr.sprite = leafSprite;
                    leafColor = sr.color;
                }
            }
            var leafNode = leafObj.GetComponent<PlantNode>();
            if (leafNode == null) leafNode = leafObj.AddComponent<PlantNode>();

            // ✔ 挂到 Anchor 上
            var anchorNode = anchorGo.GetComponent<PlantNode>();

            // 使用 PlantNode 的扩展 Init 方法
            leafNode.InitRuntime(
                anchorNode,            // 父节点改成 Anchor 的 PlantNode
                PlantNodeType.Leaf,
                config.plantID,
                leafColor,
                config.growthMode,
                stage,                 // 一定要用当前阶段（Growth）
                0,
                leafSpriteIndex,
                pointIndex,            // 记录是从哪个逻辑生长点出来的
                false,
                leafObj.name
            );

            Debug.Log(
                $"[GenerateMoreLeavesInGrowthStage] 额外叶生成完成，父节点: {parentNode.NodeType}({parentNode.NodeID}), " +
                $"挂点: {anchorGo.name}");
        }
    }

    /// <summary>
    /// 在 Growth 阶段继续在「剩余空的生长点」上长出新的花，
    /// 只负责 Flower 节点，把图集里的花随机几朵挂上去。
    /// </summary>
    private void GenerateTomatoFlowersInGrowthStage(float maturity, float growth, float health)
    {
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError("[GenerateTomatoFlowersInGrowthStage] 未找到 PlantConfig");
            return;
        }
        
        Debug.Log("[GenerateTomatoFlowersInGrowthStage] TomatoType 花生成逻辑开始");
        
        var flowerPrefab = config.flowerPrefab;
        if (flowerPrefab == null)
        {
            Debug.LogError("[GenerateTomatoFlowersInGrowthStage] 未配置 flowerPrefab");
            return;
        }

        // 只看 growth 阶段有没有资源，没有花就别画
        bool hasStageFlower = config.flowerSpriteConfig != null &&
                              HasStageResource(config.flowerSpriteConfig, E_GrowthStage.Growth);
        // Flowers are attempted on every growing-stage call for crops other than lettuce, so
        // missing flower art produces this warning each time.
        if (!hasStageFlower)
        {
            Debug.LogWarning("[GenerateTomatoFlowersInGrowthStage] Growth 阶段 flower 没有可用资源（sprite/atlas），不生成花。");
            return;
        }

        // 扫描场景里现有的 PlantNode（根 + 枝 + 叶 + FlowerPoint）
        var allNodes = MgrMonoBase<RenderSystem>.Instance.plantRoot.GetComponentsInChildren<PlantNode>(true);
        if (allNodes == null || allNodes.Length == 0)
        {
            Debug.LogWarning("[GenerateTomatoFlowersInGrowthStage] 场景中没有任何 PlantNode，无法生成花。");
            return;
        }

        // 收集所有 Flower 生长点候选：挂载节点 + 对应的 Transform + 生长点数据 + 原 index + 候选唯一 id
        var flowerCandidates = new List<(PlantNode parentNode, RectTransform parentTransform, GrowthPointData pointData, int pointIndex, int candidateId)>();
        int flowerCandidateCounter = 0;
        
        // ① 根节点上的 Flower 生长点
        foreach (var rootNode in allNodes)
        {
            // As with leaves, a point whose anchor (found by the name GetOrCreateGrowthAnchor gives
            // it) already holds a flower from an earlier stage is not a candidate, so flowers never
            // stack under one FlowerPoint anchor.
            if (rootNode.NodeType != PlantNodeType.Root)
                continue;

            var rootRTLocal = rootNode.transform as RectTransform;
            if (rootRTLocal == null)
            {
                rootRTLocal = rootNode.gameObject.AddComponent<RectTransform>();
            }
            
            for (int i = 0; i < config.rootGrowthPoints.Count; i++)
            {
                var p = config.rootGrowthPoints[i];
                if (p.pointType != GrowthPointType.Flower) continue;
                // Unlike the leaf scan, anchors are only looked up here and not created, so the
                // scan leaves no empty FlowerPoint objects behind. Find with a plain name searches
                // direct children only.
                var anchor = rootRTLocal.Find($"FlowerPoint_{i}");
                if (anchor != null && anchor.GetComponentsInChildren<PlantNode>(true).Any(n => n != null && n.NodeType == PlantNodeType.Flower)) continue;

                flowerCandidates.Add((rootNode, rootRTLocal, p, i, flowerCandidateCounter));
                flowerCandidateCounter++;
            }
        }

        // ② 枝条上的 Flower 生长点（按枝的 variant 模板来取）
        foreach (var branchNode in allNodes)
        {
            if (branchNode.NodeType != PlantNodeType.Branch)
                continue;

            var branchRTLocal = branchNode.transform as RectTransform;
            if (branchRTLocal == null)
            {
                branchRTLocal = branchNode.gameObject.AddComponent<RectTransform>();
            }
            
            int variantIndex = branchNode.VariantIndex;
            if (config.branchGrowthPointVariants != null &&
                variantIndex >= 0 && variantIndex < config.branchGrowthPointVariants.Count)
            {
                var variant = config.branchGrowthPointVariants[variantIndex];

                for (int i = 0; i < variant.growthPoints.Count; i++)
                {
                    var p = variant.growthPoints[i];
                    if (p.pointType != GrowthPointType.Flower) continue;
                    var anchor = branchRTLocal.Find($"FlowerPoint_{i}");
                    if (anchor != null && anchor.GetComponentsInChildren<PlantNode>(true).Any(n => n != null && n.NodeType == PlantNodeType.Flower)) continue;

                    flowerCandidates.Add((branchNode, branchRTLocal, p, i, flowerCandidateCounter));
                    flowerCandidateCounter++;
                }
            }
        }

        if (flowerCandidates.Count == 0)
        {
            Debug.Log("[GenerateTomatoFlowersInGrowthStage] 没有任何 Flower 生长点，不生成花。");
            return;
        }

        // 类似 Root/Branch 以生长点总数为依据（只算还空着的花生长点）
        int totalFlowerPoints = flowerCandidates.Count;

        // 使用 PlantGrowthConfig 计算本阶段应有的花朵数量
        int plannedFlowers = PlantGrowthConfig.Instance.GetFlowerCount(
            totalFlowerPoints,      // 可用 Flower 生长点总数
            maturity,               // 当前成熟度
            health,                 // 当前健康度
            growth);                // 当前成长度

        // Unlike leaves, which subtract the existing count from a config-wide target, flowers are
        // counted only from the free points, so later calls may add more until every flower point
        // is taken. Example: 5 free points with GetFlowerCount returning 3 add 3 flowers.
        plannedFlowers = Mathf.Clamp(plannedFlowers, 0, totalFlowerPoints);

        if (plannedFlowers <= 0)
        {
            Debug.Log("[GenerateTomatoFlowersInGrowthStage] 计算的花数量为 0，本阶段不生成花。");
            return;
        }

        Debug.Log($"[GenerateTomatoFlowersInGrowthStage] 计划生成花数量: {plannedFlowers}");

        // 按节点权重做随机，但每次抽到的都是一个「未被占用的生长点候选」
        var flowerPool = new WeightRandomPool();
        for (int i = 0; i < flowerCandidates.Count; i++)
        {
            var p = flowerCandidates[i].pointData;
            flowerPool.PutNode(i, p.weight);
        }
        var chosenCandidateIndices = flowerPool.RandomNodes(plannedFlowers);

        // 防止同一个候选被重复实例化（Pool 可能抽到同一个 id 多次）
        var usedCandidateIds = new HashSet<int>();

        foreach (int candidateIndex in chosenCandidateIndices)
        {
            var candidate = flowerCandidates[candidateIndex];

            var parentNode = candidate.parentNode;
            var parentTransform = candidate.parentTransform;
            var pointData = candidate.pointData;
            int pointIndex = candidate.pointIndex;      // 原始 index，仅用于命名
            int candidateId = candidate.candidateId;    // 候选唯一 id

            if (usedCandidateIds.Contains(candidateId))
                continue;

            usedCandidateIds.Add(candidateId);

            Sprite chosenSprite;
            int chosenAtlasIndex;
            // Each flower gets its own random sprite and records its atlas index. A null sprite
            // keeps the prefab's image, and the colour then stays white because the Image is not
            // read in that case.
            chosenSprite = GetRandomSpriteFromStageAtlas(config.flowerSpriteConfig, E_GrowthStage.Growth, out chosenAtlasIndex);

            // 找/建 Anchor
            var anchorRT = GetOrCreateGrowthAnchor(parentTransform, pointIndex, "FlowerPoint", pointData.localPosition, pointData.rotation);
            var anchorGo = anchorRT.gameObject;

            // 在该节点下实例化花
            var flowerObj = GameObject.Instantiate(flowerPrefab, anchorRT);
            flowerObj.name = $"Flower_{pointIndex}";
            
            var flowerRT = flowerObj.GetComponent<RectTransform>();
            if (flowerRT == null)
            {
                flowerRT = flowerObj.AddComponent<RectTransform>();
            }

            // 相对于挂点一律设为0
            flowerRT.anchoredPosition3D = Vector3.zero;
            flowerRT.localRotation = Quaternion.identity;
            flowerRT.localScale = Vector3.one;

            // 按 sprite 的原始 pivot 设置花的 pivot
            Color flowerColor = Color.white;
            var img = flowerObj.GetComponent<Image>();
            if (chosenSprite != null)
            {
                if (img != null)
                {
                    img.sprite = chosenSprite;
                    img.SetNativeSize();
                    flowerRT.pivot = chosenSprite.pivot / new Vector2(chosenSprite.rect.width, chosenSprite.rect.height);
                    flowerColor = img.color;
                }
                else
                {
                    var sr = flowerObj.GetComponent<SpriteRenderer>();
                    if (sr != null)
                    {
                        sr.sprite = chosenSprite;
                        flowerColor = sr.color;
                    }
                }
            }

            // 挂 PlantNode（Flower 类型）
            var flowerNode = flowerObj.GetComponent<PlantNode>();
            if (flowerNode == null) flowerNode = flowerObj.AddComponent<PlantNode>();

            var anchorNode = anchorGo.GetComponent<PlantNode>();
            // 使用 PlantNode 的扩展 Init 方法
            flowerNode.InitRuntime(
                anchorNode,
                PlantNodeType.Flower,
                config.plantID,
                flowerColor,
                config.growthMode,
                E_GrowthStage.Growth,  // 花是 Growth 阶段生成的
                0,
                chosenAtlasIndex,
                pointIndex,
                false,
                flowerObj.name
            );

            Debug.Log(
                $"[GenerateTomatoFlowersInGrowthStage] 花生成完成，父节点: {parentNode.NodeType}({parentNode.NodeID}), " +
                $"挂点: {anchorGo.name}");
        }

        Debug.Log("[GenerateTomatoFlowersInGrowthStage] 花生成逻辑结束");
    }

    
    
    /// <summary>
    /// 生成果实
    /// </summary>
    private void FruitStage()
    {
        Debug.Log("[FruitStage] 生成【成熟期：果实】");

        (float maturity, float growth, float health) = CalculatePlantStats();

        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null)
        {
            Debug.LogError("[FruitStage] 无法获取植物根节点，生成中止！");
            return;
        }

        // 获取当前作物的配置表
        var config = MgrBase<PlantsDataManager>.Instance.GetPlantData(CurrCropId);
        if (config == null)
        {
            Debug.LogError($"[FruitStage] 未找到 PlantConfig，作物ID: {CurrCropId}");
            return;
        }

        // 果实的统一 prefab
        var fruitPrefab = config.fruitPrefab;
        if (fruitPrefab == null)
        {
            Debug.LogError("[FruitStage] 未配置 fruitPrefab");
            return;
        }

        // 先检查是否有果实资源（sprite 或 atlas），没有的话就打印错误/警告
        bool hasFruitRes = config.fruitSpriteConfig != null &&
                           HasStageResource(config.fruitSpriteConfig, E_GrowthStage.Maturity);
        // Missing fruit art only produces a warning: fruit prefabs are still placed with their
        // default image.
        if (!hasFruitRes)
        {
            Debug.LogWarning("[FruitStage] Maturity 阶段 fruit 没有可用资源（sprite/atlas），仍然会尝试实例化 fruitPrefab 默认图。");
        }

        // -------------------------------
        // 从 Atlas 中随机取一张图，并返回它在 Atlas 中的 index
        // -------------------------------
        int chosenAtlasIndex = 0;
        // This first pick matters only for the last fallback, which puts fruitSprite on the root.
        // The growth-point and flower-replacement paths pick again for each fruit.
        Sprite fruitSprite = GetRandomSpriteFromStageAtlas(config.fruitSpriteConfig, E_GrowthStage.Maturity, out chosenAtlasIndex);
        if (fruitSprite == null)
        {
            // 兜底：直接从 Maturity 阶段配置里拿首张
            fruitSprite = GetStageSprite(config.fruitSpriteConfig, E_GrowthStage.Maturity);
        }

        // -------------------------------
        // 先统计所有 Fruit 生长点
        // -------------------------------
        var allNodes = root.GetComponentsInChildren<PlantNode>(true);
        if (allNodes == null) allNodes = System.Array.Empty<PlantNode>();
        
        // Candidates include every Fruit point on every Root and on each Branch's variant,
        // occupied or not. Occupied points are filtered out later, when their anchor turns out to
        // hold a fruit.
        var fruitCandidates = new List<(PlantNode parentNode, RectTransform parentTransform, GrowthPointData pointData, int pointIndex)>();
        
        // ① 根节点上的 Fruit 生长点
        foreach (var rootNode in allNodes)
        {
            if (rootNode.NodeType != PlantNodeType.Root)
                continue;

            RectTransform rootRTLocal = rootNode.transform as RectTransform;
            if (rootRTLocal == null)
            {
                rootRTLocal = rootNode.gameObject.AddComponent<RectTransform>();
            }
            
            for (int i = 0; i < config.rootGrowthPoints.Count; i++)
            {
                var p = config.rootGrowthPoints[i];
                if (p.pointType == GrowthPointType.Fruit)
                {
                    // 候选项里带上原始 index i
                    fruitCandidates.Add((rootNode, rootRTLocal, p, i));
                }
            }
        }

        // ② 枝条上的 Fruit 生长点
        foreach (var branchNode in allNodes)
        {
            if (branchNode.NodeType != PlantNodeType.Branch)
                continue;

            RectTransform branchRTLocal = branchNode.transform as RectTransform;
            if (branchRTLocal == null)
            {
                branchRTLocal = branchNode.gameObject.AddComponent<RectTransform>();
            }
            
            int variantIndex = branchNode.VariantIndex;
            if (config.branchGrowthPointVariants != null &&
                variantIndex >= 0 && variantIndex < config.branchGrowthPointVariants.Count)
            {
                var variant = config.branchGrowthPointVariants[variantIndex];

                for (int i = 0; i < variant.growthPoints.Count; i++)
                {
                    var p = variant.growthPoints[i];
                    if (p.pointType == GrowthPointType.Fruit)
                    {
                        fruitCandidates.Add((branchNode, branchRTLocal, p, i));
                    }
                }
            }
        }

        // Three modes are tried in order: fruit growth points exist; otherwise flowers are
        // replaced by fruit; otherwise the root's sprite becomes a fruit sprite. Each mode
        // returns, so only one applies.
        if (fruitCandidates.Count > 0)
        {
            int fruitPointCount = fruitCandidates.Count;

            // ★ 算出果实数量
            int plannedFruits = PlantGrowthConfig.Instance.GetFruitCount(
                fruitPointCount,   // Fruit 生长点总数
                maturity,  // 成熟度
                health,    // 健康度
                growth     // 成长度
            );
            
            // ★ 额外根据场上已有的花数量限制「果实数量」≤ 花数量（只有在有花时生效）
            int flowerTotal = allNodes.Count(n => n.NodeType == PlantNodeType.Flower);
            // Flowers cap the fruit count only when at least one exists; with none, the growth
            // config's count stands. Example: 6 fruit points, GetFruitCount returning 5 and 3
            // flowers present give 3 fruits; with no flowers it would be 5.
            if (flowerTotal > 0)
            {
                plannedFruits = Mathf.Min(plannedFruits, flowerTotal);
            }
            
            // 约束到 [0, fruitPointCount]
            int plannedFruitCount = Mathf.Clamp(plannedFruits, 0, fruitPointCount);

            if (plannedFruitCount <= 0)
            {
                Debug.Log("[FruitStage] 计算的果实数量为 0，不生成果实。");
                return;
            }

            Debug.Log($"[FruitStage] 检测到 Fruit 生长点 {fruitPointCount} 个，计划生成果实数量: {plannedFruitCount}");

            // -------------------------------
            // 按权重抽样生长点（而不是随机 index）
            // -------------------------------
            var fruitPool = new WeightRandomPool();
            
            for (int i = 0; i < fruitCandidates.Count; i++)
            {
                var pointData = fruitCandidates[i].pointData;
                // Pool keys are candidate positions. No candidateId set is kept here, so a
                // repeated index is caught only by the occupied-anchor check below.
                fruitPool.PutNode(i, pointData.weight);
            }

            // 从权重池里随机抽 plannedFruitCount 个「生长点索引」
            var chosenPointIndices = fruitPool.RandomNodes(plannedFruitCount);

            // ✨ 把选中的生长点真正实例化成果实
            foreach (int candidateIndex in chosenPointIndices)
            {
                var candidate = fruitCandidates[candidateIndex];

                var parentNode = candidate.parentNode;
                var parentTransform = candidate.parentTransform;
                var pointData = candidate.pointData;
                int pointIndex = candidate.pointIndex;   // 用于命名

                // 每次都尝试取一张图（像素图各不同）
                fruitSprite = GetRandomSpriteFromStageAtlas(config.fruitSpriteConfig, E_GrowthStage.Maturity, out chosenAtlasIndex);

                // 找/建 Anchor
                var anchorRT = GetOrCreateGrowthAnchor(parentTransform, pointIndex, "FruitPoint", pointData.localPosition, pointData.rotation);
                var anchorGo = anchorRT.gameObject;

                // 挂点下已有果实则跳过
                var existingPre = anchorRT.GetComponentsInChildren<PlantNode>(true);
                // A repeated pick, or fruit left on the point by an earlier call, skips the point,
                // so fewer fruits than planned can be placed.
                if (existingPre.Any(n => n != null && n.NodeType == PlantNodeType.Fruit))
                {
                    Debug.Log($"[FruitStage] 挂点 {anchorGo.name} 已有果实，跳过重复生成。");
                    continue;
                }

                // 实例化果实（挂在挂点下）
                var fruitObj = GameObject.Instantiate(fruitPrefab, anchorRT);
                fruitObj.name = $"Fruit_{pointIndex}";

                var fruitRT = fruitObj.GetComponent<RectTransform>();
                if (fruitRT == null)
                {
                    fruitRT = fruitObj.AddComponent<RectTransform>();
                }

                // 相对挂点一律归零
                fruitRT.anchoredPosition3D = Vector3.zero;
                fruitRT.localRotation      = Quaternion.identity;
                fruitRT.localScale         = Vector3.one;

                // 设置果实 sprite（按随机到的 atlas/sprite）
                Color fruitColor = Color.white;
                var img = fruitObj.GetComponent<Image>();
                if (fruitSprite != null)
                {
                    if (img != null)
                    {
                        img.sprite = fruitSprite;
                        img.SetNativeSize();
                        fruitRT.pivot = fruitSprite.pivot / new Vector2(fruitSprite.rect.width, fruitSprite.rect.height);
                        fruitColor = img.color;
                    }
                    else
                    {
                        var sr = fruitObj.GetComponent<SpriteRenderer>();
                        if (sr != null)
                        {
                            sr.sprite = fruitSprite;
                            fruitColor = sr.color;
                        }
                    }
                }
                else if (img != null)
                {
                    // prefab 自己就有 sprite，就拿 prefab 原图
                    fruitColor = img.color;
                }

                // 挂 PlantNode
                var fruitNode = fruitObj.GetComponent<PlantNode>();
                if (fruitNode == null) fruitNode = fruitObj.AddComponent<PlantNode>();

                var anchorNode = anchorGo.GetComponent<PlantNode>();
                // 在挂点 Anchor 下实例化果实
                fruitNode.InitRuntime(
                    anchorNode,       // 父节点 = 挂点 Anchor
                    PlantNodeType.Fruit,
                    config.plantID,
                    fruitColor,
                    config.growthMode,
                    E_GrowthStage.Maturity,
                    0,
                    chosenAtlasIndex,
                    pointIndex,
                    false,
                    fruitObj.name
                );

                Debug.Log(
                    $"[FruitStage] 果实生成完成（生长点模式），父节点: {parentNode.NodeType}({parentNode.NodeID}), " +
                    $"挂点: {anchorGo.name}");
            }

            Debug.Log("[FruitStage] 果实生成结束（使用 Fruit 生长点）。");
            return;
        }

        // -------------------------------
        // ② 没有任何 Fruit 生长点：转为【替换花朵】
        // -------------------------------
        var flowerNodes = new List<PlantNode>();
        foreach (var n in allNodes)
        {
            if (n.NodeType == PlantNodeType.Flower)
                flowerNodes.Add(n);
        }

        // Each flower is replaced by a fruit under the flower's parent transform, the anchor it
        // hangs from. The fruit inherits the flower's parent node and InChildrenIndex, so the node
        // tree stays linked.
        if (flowerNodes.Count > 0)
        {
            Debug.Log($"[FruitStage] 没有 Fruit 生长点，转为替换花朵。花节点数量: {flowerNodes.Count}");

            var toRemove = new List<GameObject>();

            foreach (var flower in flowerNodes)
            {
                if (flower.transform == null || flower.transform.parent == null)
                {
                    Debug.LogWarning($"[FruitStage] 花节点 {flower.name} 缺少父 Transform，跳过替换。");
                    continue;
                }

                // 每次都尝试取一张图（像素图各不同）
                fruitSprite = GetRandomSpriteFromStageAtlas(config.fruitSpriteConfig, E_GrowthStage.Maturity, out chosenAtlasIndex);

                var parent = flower.transform.parent;

                // 在原花的父节点下实例化新果实
                var fruitObj = GameObject.Instantiate(fruitPrefab, parent);
                fruitObj.name = "Fruit_Replace_" + flower.name;

                var fruitRT = fruitObj.GetComponent<RectTransform>();
                if (fruitRT == null)
                {
                    fruitRT = fruitObj.AddComponent<RectTransform>();
                }

                // 一律归零（相对父节点）
                fruitRT.anchoredPosition3D = Vector3.zero;
                fruitRT.localRotation      = Quaternion.identity;
                fruitRT.localScale         = Vector3.one;

                // 设置图片
                Color fruitColor = Color.white;
                var img = fruitObj.GetComponent<Image>();
                if (fruitSprite != null)
                {
                    if (img != null)
                    {
                        img.sprite = fruitSprite;
                        img.SetNativeSize();
                        fruitRT.pivot = fruitSprite.pivot / new Vector2(fruitSprite.rect.width, fruitSprite.rect.height);
                        fruitColor = img.color;
                    }
                    else
                    {
                        var sr = fruitObj.GetComponent<SpriteRenderer>();
                        if (sr != null)
                        {
                            sr.sprite = fruitSprite;
                            fruitColor = sr.color;
                        }
                    }
                }
                else if (img != null)
                {
                    fruitColor = img.color;
                }

                var fruitNode = fruitObj.GetComponent<PlantNode>();
                if (fruitNode == null) fruitNode = fruitObj.AddComponent<PlantNode>();

                fruitNode.InitRuntime(
                    flower.ParentNode,             // 和花一样挂在原来的父节点下
                    PlantNodeType.Fruit,
                    config.plantID,
                    fruitColor,
                    config.growthMode,
                    E_GrowthStage.Maturity,
                    0,
                    chosenAtlasIndex,
                    flower.InChildrenIndex,
                    false,
                    fruitObj.name
                );

                // 把这朵花标记为需要删除（不要立刻 Destroy）
                toRemove.Add(flower.gameObject);

                Debug.Log($"[FruitStage] 花节点 '{flower.name}' 已被果实替换。父节点: {fruitNode.ParentNode?.NodeID}");
            }

            // 最后统一清理旧的花
            foreach (var go in toRemove)
            {
                // Flowers are destroyed only after every replacement has read its parent, node and
                // index; DestroyImmediate removes them before this method returns.
                GameObject.DestroyImmediate(go);
            }

            Debug.Log("[FruitStage] 果实生成结束（替换花朵模式）。");
            return;
        }

        // -------------------------------
        // ③ 兜底：没有生长点，也没有花——把【根图片】替换成果实图
        // -------------------------------
        Debug.Log("[FruitStage] 无 Fruit 生长点且场景中无花，将替换根图片为果实图。");

        // 假设有且只有一个 Root
        PlantNode rootNodeForFruit = null;
        // Takes the first Root in hierarchy order, as FindRootNode does.
        foreach (var n in allNodes)
        {
            if (n.NodeType == PlantNodeType.Root)
            {
                rootNodeForFruit = n;
                break;
            }
        }

        if (rootNodeForFruit == null)
        {
            Debug.LogWarning("[FruitStage] 场景中没有 Root 节点，无法替换根图片，只能放弃果实表现。");
            return;
        }

        var rootGoFallback = rootNodeForFruit.gameObject;

        // 保证根节点有 RectTransform
        var rootRT = rootGoFallback.GetComponent<RectTransform>();
        if (rootRT == null)
        {
            rootRT = rootGoFallback.AddComponent<RectTransform>();
        }

        // 如果根节点上有 Image，就直接把 sprite 换成 Maturity 果实图
        if (fruitSprite != null)
        {
            // With a fruit sprite, the root always ends up with an Image, added if missing, sized
            // to the sprite and using the sprite's pivot. The root keeps its node type and stage.
            var rootImg = rootGoFallback.GetComponent<Image>();
            if (rootImg == null)
            {
                // 没 Image 就自己加一个
                rootImg = rootGoFallback.AddComponent<Image>();
            }
            rootImg.sprite = fruitSprite;
            rootImg.SetNativeSize();
            rootRT.pivot = fruitSprite.pivot / new Vector2(fruitSprite.rect.width, fruitSprite.rect.height);
        }
        else
        {
            // 没有 fruitSprite，就只能退回 SpriteRenderer 兜底（极少数纯 2D 项目）
            var rootSR = rootGoFallback.GetComponent<SpriteRenderer>();
            if (rootSR != null)
            {
                rootSR.sprite = fruitSprite;
            }
            else
            {
                Debug.LogWarning("[FruitStage] 无法应用果实 sprite 到根节点：既没有 Image 也没有 SpriteRenderer。");
            }
        }

        Debug.Log("[FruitStage] 根图片替换为果实图完成（兜底逻辑）。");
    }
    #endregion
    /// <summary>
    /// 清除老植物实例：
    /// - 遍历 RenderSystem.plantRoot 下的所有子物体
    /// - 全部销毁
    /// </summary>
    public void ClearOldPlantInstances()
    {
        if (MgrMonoBase<RenderSystem>.Instance == null)
            return;

        // 兼容正常运行 & 编辑器调用
        var plantRoot = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (plantRoot != null)
        {
            // Children are removed at once and from the last index down, so the indices stay valid
            // as the child list shrinks.
            for (int i = plantRoot.childCount - 1; i >= 0; --i)
            {
                GameObject.DestroyImmediate(plantRoot.GetChild(i).gameObject);
            }
        }
    }
    
    /// <summary>
    /// 植物最终结构采集 & 写入 PlantSkinData
    /// </summary>
    public void PlantSkinDataProcess()
    {
        Debug.Log($"[PlantSkinDataProcess] 开始采集植物皮肤数据，作物ID: {CurrCropId}");

        // 每次生成前清空，避免叠到旧的
        PlantSkinData.PlantNodeDataList.Clear();

        // The list is emptied before the root check, so a missing root or an empty plant leaves
        // PlantSkinData empty instead of holding the previous plant.
        var root = MgrMonoBase<RenderSystem>.Instance.plantRoot;
        if (root == null)
        {
            Debug.LogError("[PlantSkinDataProcess] 没有从 RenderSystem 获取到有效的植物根节点，无法采集数据！");
            return;
        }

        // 采集所有 PlantNode（包括根节点自身）
        var allNodes = root.GetComponentsInChildren<PlantNode>(true);
        // Inactive nodes and growth-point anchors are included, since the search covers inactive
        // objects and each anchor carries its own PlantNode. Hierarchy order decides the list
        // order.
        if (allNodes.Length == 0)
        {
            Debug.LogWarning("[PlantSkinDataProcess] 在根节点下未找到任何 PlantNode 组件，PlantSkinData 将为空。");
            return;
        }

        foreach (var node in allNodes)
        {
            if (node == null) continue;

            // ★ 防止有生成阶段忘记设 NodeID，这里兜底一下
            if (string.IsNullOrEmpty(node.NodeID))
            {
                // A node without an id gets a new GUID string, written back to the node, so a
                // later call records the same id.
                node.NodeID = System.Guid.NewGuid().ToString();
            }

            var data = new PlantNodeData();
            // 以节点和节点类型初始化
            data.Init(node, node.NodeType);
            
            PlantSkinData.PlantNodeDataList.Add(data);
        }

        Debug.Log($"[PlantSkinDataProcess] 植物皮肤数据采集完成，总节点数: {PlantSkinData.PlantNodeDataList.Count}");
    }

    /// <summary>
    /// 计算当前阶段的兼容性（值较高则使得以下加权值偏向更好的一边）
    /// </summary>
    private void UpdateCompatibility()
    {
        // Rebuilt from scratch: the list is cleared first, so a stage with no logged options
        // leaves growth and health at 0 in CalculatePlantStats.
        compatibilities.Clear();
        if (GrowthOptionLog == null || GrowthOptionLog.Count == 0)
        {
            Debug.Log($"[UpdateCompatibility] 当前阶段没有 GrowthOptionLog，compatibilities 为空");
            return;
        }

        // Keys and Values are read by the same position i, pairing each option type with its
        // chosen index.
        for (int i = 0; i < GrowthOptionLog.Count; i++)
        {
            var type = GrowthOptionLog.Keys[i];
            int selectedIndex = GrowthOptionLog.Values[i];

            // The option menu is rebuilt from config using the current stage index, so this must
            // run before NextStage advances that index.
            var menu = SingleScriptableObject<GrowthOptionConfig>.Instance
                .CreateGrowthOptionData(CurrCropId, CurrentStageIndex, type);

            // Checks run in this order: missing or empty menu, selected index out of range (where
            // the -1 seed value ends up), then a non-positive largest offset. Each failed check
            // logs a warning and skips the type.
            if (menu?.OptionsIdOffset == null || menu.OptionsIdOffset.Count <= 0)
            {
                Debug.LogWarning($"[UpdateCompatibility] 选项数据为空，类型: {type}");
                continue;
            }

            if (selectedIndex < 0 || selectedIndex >= menu.OptionsIdOffset.Count)
            {
                Debug.LogWarning($"[UpdateCompatibility] 选项索引越界，类型: {type}, SelectedIndex: {selectedIndex}");
                continue;
            }

            // Skipping a maximum of 0 or less keeps the division below from dividing by zero or
            // flipping the sign of the ratio.
            float maxOffset = menu.OptionsIdOffset.Max();
            if (maxOffset <= 0f)
            {
                Debug.LogWarning($"[UpdateCompatibility] 最大偏移值为0，类型: {type}");
                continue;
            }

            // Example: offsets [2, 5, 10] with option 1 chosen give 5 / 10 = 0.5, and choosing the
            // option with the largest offset gives 1. Skipped types add no entry, so the list can
            // be shorter than the log.
            float normalizedOffset = menu.OptionsIdOffset[selectedIndex] / maxOffset;
            compatibilities.Add(normalizedOffset);
        }
    }

    /// <summary>
    /// 更新当前阶段植物基础数值
    /// </summary>
    private void UpdatePlantBaseData()
    {
        // Each logged type's delta is added through PlantBaseData's + operator, in log order.
        // Unlike UpdateCompatibility, there is no index check here; the delta comes from
        // GetPlantPerData on the type's entry in GrowthOptionMenuDatas.
        for (int i = 0; i < GrowthOptionLog.Count; i++)
        {
            var type = GrowthOptionLog.Keys[i];
            PlantBaseData perData = GrowthOptionMenuDatas[type].GetPlantPerData();
            plantBaseData = plantBaseData + perData;
        }
    }
}
