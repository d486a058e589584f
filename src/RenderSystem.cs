/*
 * Rebuilds a plant's object tree under a root transform from saved node records, then restores
 * each node's transform, sprite and color. Init must run first to fetch the cultivate data. Render
 * clears the root and passes the saved node list to RestorePlant, which works in ordered passes:
 * create every node, reparent by ParentID, create growth anchors on parents, move typed children
 * into anchors by saved index, then reapply saved local transforms and colors. Prefabs come from
 * the plant config per node type, and sprites from that config's per-stage sprite data, applied to
 * an Image in preference to a SpriteRenderer. The node map built in the first pass, keyed by
 * NodeID, is the state every later pass reads.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using UnityEngine.UI;

public class RenderSystem : MgrMonoBase<RenderSystem>
{
    [Header("植物挂载的根节点")]
    [SerializeField]
    public Transform plantRoot;
    /// <summary>
    /// Filled by Init. Render reads it null-safely, but RestorePlant and EnsureAllAnchorsCreated
    /// call GetOrCreateGrowthAnchor on it directly, so Init must have run before any record with a
    /// resolvable parent and an anchor type is restored.
    /// </summary>
    private UserCultivateData userCultivateData;
    protected override void InitMgr()
    {
    }

    public void Init()
    {
        // Until this runs, Render returns without drawing anything.
        userCultivateData = Account.Instance.AccountGameData.CultivateData;
    }

    public void Render()
    {
        if (plantRoot == null)
        {
            Debug.LogError("[RenderSystem] plantRoot 未设置，无法渲染植物！");
            return;
        }

        // Destroy only takes effect at the end of the frame, so these children still exist when
        // RestorePlant runs. RestorePlant removes them again immediately before building.
        ClearRenderedObjects();

        PlantSkinData plantSkinData = userCultivateData?.PlantSkinData;

        // An empty or missing list leaves the root empty after the clear, with nothing logged.
        if (plantSkinData == null || plantSkinData.PlantNodeDataList == null || plantSkinData.PlantNodeDataList.Count == 0)
        {
            return;
        }

        // Exceptions from any pass are logged with their stack trace and not rethrown, so a
        // failure partway through leaves whatever nodes were already created under the root.
        try
        {
            RestorePlant(plantSkinData.PlantNodeDataList);

            Debug.Log("[RenderSystem] 渲染完成！（通过 RestorePlant）");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"[RenderSystem] 渲染过程中发生严重异常: {e.Message}\n{e.StackTrace}");
        }
    }

    /// <summary>
    /// 渲染核心
    /// </summary>
    public void RestorePlant(List<PlantNodeData> allNodeData)
    {
        if (plantRoot == null)
        {
            Debug.LogError("[RestorePlant] plantRoot 为空");
            return;
        }

        // 1. 清空旧植物
        for (int i = plantRoot.childCount - 1; i >= 0; i--)
        {
            // Iterates from the last child down because each destroy shrinks childCount and shifts
            // later indices. DestroyImmediate empties the root now, so new nodes are not mixed
            // with old ones.
            DestroyImmediate(plantRoot.GetChild(i).gameObject);
        }

        if (allNodeData == null || allNodeData.Count == 0)
        {
            return;
        }

        // Maps NodeID to the created node. Every later pass looks up parents and children here, so
        // records whose IDs are not in it are ignored by those passes.
        var nodeMap = new Dictionary<string, PlantNode>();

        // 2. 第一次遍历：实例化所有节点（使用新的生成策略）
        foreach (var data in allNodeData)
        {
            // Records without an ID are not created, and because later passes key on NodeID, they
            // are skipped there too.
            if (data == null || string.IsNullOrEmpty(data.NodeID))
            {
                continue;
            }

            GameObject plantNodeObj;

            // 检查是否为生长锚点，是则创建一个空的锚点物体
            if (data.IsGrowthAnchor)
            {
                // Anchors get no prefab and no sprite. The name falls back to "Anchor_" plus the
                // ID, e.g. ID "n7" gives "Anchor_n7".
                plantNodeObj = new GameObject(string.IsNullOrEmpty(data.DisplayName) ? "Anchor_" + data.NodeID : data.DisplayName);
                var rt = plantNodeObj.AddComponent<RectTransform>();
                rt.SetParent(plantRoot, false);
            }
            else
            {
                // 方法B：加载实际生物 (Branch, Leaf, Flower...)
                var prefab = GetPrefabByNodeData(data);

                // GetPrefabByNodeData returns null for GrowthPoint, for unhandled types or when
                // the config is missing, and each of these lands in the placeholder branch.
                if (prefab != null)
                {
                    plantNodeObj = Instantiate(prefab, plantRoot);
                }
                else
                {
                    // 兜底：创建一个占位物体
                    plantNodeObj = new GameObject(string.IsNullOrEmpty(data.DisplayName) ? data.NodeID : data.DisplayName);
                    var rt = plantNodeObj.AddComponent<RectTransform>();
                    rt.SetParent(plantRoot, false);
                }

                // 应用贴图
                var plantConfig = PlantsDataManager.Instance.GetPlantData(data.PlantID);
                // Sprite lookup also runs for placeholders, but at this point a placeholder has
                // only a RectTransform, so SetSpriteToRenderer finds no Image or SpriteRenderer
                // and changes nothing.
                if (plantConfig != null)
                {
                    ApplySpriteFromConfig(plantNodeObj, plantConfig, data);
                }
            }

            // 初始化 PlantNode 组件（Unity 的 == 才把缺失的组件当作 null，?? 不会）
            var node = plantNodeObj.GetComponent<PlantNode>();
            if (node == null) node = plantNodeObj.AddComponent<PlantNode>();
            node.InitFromData(data);

            // 先应用局部编辑 Transform（之后层级改变，坐标会变，但属性保留）
            RestoreLocalTransform(plantNodeObj.transform, data);

            // A duplicate NodeID overwrites the earlier entry. The earlier object stays under
            // plantRoot but is left out of every later pass.
            nodeMap[data.NodeID] = node;
        }

        // 3. 第二次遍历：构建层级 (Reparenting)
        foreach (var data in allNodeData)
        {
            // A node whose parent ID is not in the map stays directly under plantRoot. Entries the
            // first pass skipped are skipped here too.
            if (data != null && !string.IsNullOrEmpty(data.NodeID) && !string.IsNullOrEmpty(data.ParentID) && nodeMap.TryGetValue(data.NodeID, out var node) && nodeMap.TryGetValue(data.ParentID, out var parent))
            {
                // 修改层级 (这会保持 localX/Y/Rot 不变，但世界位置变了)
                node.transform.SetParent(parent.transform, false);
                // Records the parent link on the node itself as well as in the hierarchy.
                node.ParentNode = parent;
            }
        }

        // 第三次遍历：确保所有锚点都已创建
        // 这样第四次遍历时，可以直接通过索引获取子节点的默认位置，避免运行时计算
        EnsureAllAnchorsCreated(nodeMap);

        // 第四次遍历：将子节点内容移入锚点
        // 原理：子节点移入锚点后，会继承锚点的 (X,Y,Scale,Rotation)，然后加上自身的微调值
        foreach (var data in allNodeData)
        {
            // 只处理有父级的节点 (跳过 Root 和第一次遍历跳过的节点)
            if (data == null || string.IsNullOrEmpty(data.NodeID) || data.IsGrowthAnchor || string.IsNullOrEmpty(data.ParentID))
            {
                // Growth-anchor records keep the parent set in the reparenting pass. Only content
                // nodes are moved into anchors.
                continue;
            }

            // 1. 获取节点对象
            if (nodeMap.TryGetValue(data.ParentID, out var parent) && nodeMap.TryGetValue(data.NodeID, out var child))
            {
                // `as` yields a real null for a plain Transform, so ?? works here, and a
                // RectTransform is added to give GetOrCreateGrowthAnchor the type it takes.
                var parentRT = (parent.transform as RectTransform) ?? parent.gameObject.AddComponent<RectTransform>();
                string anchorName = null;

                // 3. 确定类型
                switch (data.NodeType)
                {
                    // Seed, Root and GrowthPoint children get no anchor name, so they stay
                    // directly under their parent from the reparenting pass.
                    case PlantNodeType.Branch:
                        anchorName = "BranchPoint";
                        break;
                    case PlantNodeType.Leaf:
                        anchorName = "LeafPoint";
                        break;
                    case PlantNodeType.Flower:
                        anchorName = "FlowerPoint";
                        break;
                    case PlantNodeType.Fruit:
                        anchorName = "FruitPoint";
                        break;
                }

                // The anchor is requested with the parent, saved index and type name plus zero
                // position and rotation, the same arguments EnsureAllAnchorsCreated used for that
                // child.
                if (!string.IsNullOrEmpty(anchorName))
                {
                    // 4. 【核心】获取或创建对应的锚点
                    // 使用保存的索引 data.IndexChildren
                    var anchor = userCultivateData.GetOrCreateGrowthAnchor(
                        parentRT,
                        data.IndexChildren,
                        anchorName,
                        default(Vector2),
                        0f
                    );

                    // 5. 挂载！
                    // SetParent(..., false) 会保留 child 当前的相对坐标(X,Y)和旋转(Rot)，但会叠加锚点的 Scale
                    child.transform.SetParent(anchor, false);
                }
            }
        }

        // 【关键步骤】在重新挂载所有节点后，最后再次应用保存的 Local Transform。
        // 这可以抵消因 SetParent 可能在某些情况下引起的微小坐标/缩放变化。
        foreach (var pair in nodeMap)
        {
            // Runs over every node in the map, anchors included, so positions set in the first
            // pass are reapplied relative to each node's final parent. Objects dropped by
            // duplicate IDs are not revisited.
            var savedNode = pair.Value;
            if (savedNode != null && savedNode.data != null)
            {
                RestoreLocalTransform(savedNode.transform, savedNode.data);
            }
        }

        // 5. 应用颜色
        foreach (var pair in nodeMap)
        {
            // Colors are applied last, after all reparenting, and growth-anchor nodes also get
            // their NodeColor set.
            var node = pair.Value;
            if (node != null && node.data != null)
            {
                RestoreNodeColor(node, node.data);
            }
        }
    }
    
     /// <summary>
    /// 核心：根据存档数据还原局部矩阵
    /// </summary>
    private void RestoreLocalTransform(Transform tf, PlantNodeData data)
    {
        // 兼容 UI 和 Normal 节点
        var rt = tf as RectTransform;
        if (rt != null)
        {
            // For UI nodes, Position is an anchored position, measured from the RectTransform's
            // anchors to its pivot, so a changed pivot or anchor moves the node even with the same
            // saved value. Size is written as localScale, not sizeDelta.
            rt.anchoredPosition3D = data.Position;
            rt.localRotation = data.Rotation;
            rt.localScale = data.Size;
        }
        else
        {
            tf.localPosition = data.Position;
            tf.localRotation = data.Rotation;
            tf.localScale = data.Size;
        }
    }
    /// <summary>
    /// For each parent in the map, requests one growth anchor per child record that has a
    /// non-negative IndexChildren and a Branch, Leaf, Flower or Fruit type. This happens before the
    /// fourth pass moves any child. Growth-anchor records are included here, though the fourth pass
    /// skips them.
    /// </summary>
    private void EnsureAllAnchorsCreated(Dictionary<string, PlantNode> nodeMap)
    {
        // 收集所有子节点数据
        var allDatas = new List<PlantNodeData>();
        foreach (var pair in nodeMap)
        {
            // Reads the data held by each created node, so records skipped or overwritten in the
            // first pass are not included.
            if (pair.Value.data != null) allDatas.Add(pair.Value.data);
        }

        // 按父节点分组
        var groups = allDatas.Where(d => !string.IsNullOrEmpty(d.ParentID)).GroupBy(d => d.ParentID);

        foreach (var group in groups)
        {
            // Groups whose ParentID names no created node are skipped.
            if (nodeMap.TryGetValue(group.Key, out var parentNode))
            {
                var parentRT = (parentNode.transform as RectTransform) ?? parentNode.gameObject.AddComponent<RectTransform>();

                foreach (var childData in group)
                {
                    // A negative index means no anchor is pre-created for that child.
                    if (childData.IndexChildren >= 0)
                    {
                        string anchorName = null;
                        switch (childData.NodeType)
                        {
                            case PlantNodeType.Branch:
                                anchorName = "BranchPoint";
                                break;
                            case PlantNodeType.Leaf:
                                anchorName = "LeafPoint";
                                break;
                            case PlantNodeType.Flower:
                                anchorName = "FlowerPoint";
                                break;
                            case PlantNodeType.Fruit:
                                anchorName = "FruitPoint";
                                break;
                        }

                        if (!string.IsNullOrEmpty(anchorName))
                        {
                            // 【关键】：这里仅仅是为了通过父对象获取 RectTransform
                            // 坐标我们根本不用它，只用索引！
                            userCultivateData.GetOrCreateGrowthAnchor(
                                parentRT,
                                childData.IndexChildren,
                                anchorName,
                                new Vector2(), // 给个零值即可，反正只用索引
                                0 // 同上
                            );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据 PlantNodeData + PlantConfig 获取对应 Prefab
    /// </summary>
    public GameObject GetPrefabByNodeData(PlantNodeData data)
    {
        if (data == null)
        {
            Debug.LogError("[GetPrefabByNodeData] data == null");
            return null;
        }

        var plantConfig = PlantsDataManager.Instance.GetPlantData(data.PlantID);

        if (plantConfig == null)
        {
            Debug.LogError($"[GetPrefabByNodeData] 未找到 PlantConfig，PlantID = {data.PlantID}");
            return null;
        }

        // Seed and Root have prefabs but no anchor type in RestorePlant, so they are never moved
        // into growth anchors.
        switch (data.NodeType)
        {
            case PlantNodeType.Seed:
                return plantConfig.seedPrefab;
            case PlantNodeType.Root:
                return plantConfig.rootPrefab;

            case PlantNodeType.Branch:
                return plantConfig.branchPrefab;
            case PlantNodeType.Leaf:
                return plantConfig.leafPrefab;
            case PlantNodeType.Flower:
                return plantConfig.flowerPrefab;
            case PlantNodeType.Fruit:
                return plantConfig.fruitPrefab;
            case PlantNodeType.GrowthPoint:
                return null; // GrowthPoint 还是没有 Prefab
            default:
                // Any PlantNodeType without a case lands here, and RestorePlant builds the node as
                // a placeholder.
                Debug.LogWarning($"[GetPrefabByNodeData] 未处理的 NodeType: {data.NodeType}");
                return null;
        }
    }

    private void ApplySpriteFromConfig(GameObject go, PlantConfig plantConfig, PlantNodeData data)
    {
        if (go == null || plantConfig == null || data == null)
        {
            return;
        }

        Sprite finalSprite = null;
        PrefabSpriteConfig spriteCfg = null; // 对应的PrefabSpriteConfig

        // 根据节点类型获取对应的 PrefabSpriteConfig
        switch (data.NodeType)
        {
            case PlantNodeType.Seed:
                spriteCfg = plantConfig.seedSpriteConfig;
                break;
            case PlantNodeType.Root:
                spriteCfg = plantConfig.rootSpriteConfig;
                break;
            case PlantNodeType.Branch:
                spriteCfg = plantConfig.branchSpriteConfig;
                break;
            case PlantNodeType.Leaf:
                spriteCfg = plantConfig.leafSpriteConfig;
                break;
            case PlantNodeType.Flower:
                // Flower and Fruit sprites are used only when the config also has the matching
                // prefab. Without that prefab, the node gets no sprite.
                spriteCfg = plantConfig.flowerPrefab != null ? plantConfig.flowerSpriteConfig : null;
                break;
            case PlantNodeType.Fruit:
                spriteCfg = plantConfig.fruitPrefab != null ? plantConfig.fruitSpriteConfig : null;
                break;
        }

        if (spriteCfg == null)
        {
            return; // 如果节点类型不匹配或配置缺失，则直接返回
        }

        // 获取对应阶段的 StageSpriteData
        var stageSpriteData = GetStageSpriteData(spriteCfg, data.Stage);
        // GetStageSpriteData already falls back to the first entry, so null here means the stage
        // list is missing, empty or holds only nulls.
        if (stageSpriteData == null)
        {
            Debug.LogError($"[ApplySprite] 在PlantConfig中未能找到节点 {go.name} (Type: {data.NodeType}) 在阶段 {data.Stage} 的StageSpriteData配置！");
            return;
        }

        // 1. 优先使用 StageSpriteData.sprite (直接配置的Sprite)
        if (stageSpriteData.sprite != null)
        {
            finalSprite = stageSpriteData.sprite;
        }
        // 2. 如果没有直接配置的Sprite，则尝试从 StageSpriteData.atlas 通过 spriteName 获取
        else if (!string.IsNullOrEmpty(data.SpriteName) && stageSpriteData.atlas != null)
        {
            // The atlas path needs both a SpriteName on the record and an atlas on the stage
            // entry. A direct sprite takes precedence, so SpriteName is ignored when one is set.
            finalSprite = stageSpriteData.atlas.GetSprite(data.SpriteName);
        }

        // 将最终确定的Sprite应用到渲染器
        if (finalSprite != null)
        {
            SetSpriteToRenderer(go, finalSprite, data);
        }
        else
        {
            if (data.NodeType != PlantNodeType.GrowthPoint)
            {
                Debug.LogError($"[ApplySprite] 最终未能为节点 {go.name} (ID: {data.NodeID}, SpriteName: '{data.SpriteName}') 找到任何可用的Sprite！请检查PlantConfig。");
            }
        }
    }

    /// <summary>
    /// 设置 Sprite 到 Image / SpriteRenderer
    /// </summary>
    private void SetSpriteToRenderer(GameObject go, Sprite targetSprite, PlantNodeData data)
    {
        if (go == null || targetSprite == null)
        {
            return;
        }

        // UI 优先
        var image = go.GetComponent<Image>();
        if (image != null)
        {
            image.sprite = targetSprite;

            // 1. 获取 RectTransform
            var rt = image.rectTransform;

            // 2. 根据Sprite的特性设置Pivot
            // 计算Sprite的Pivot比例（因为Rect Transform的Pivot是0-1比例，Sprite的Pivot是绝对像素）
            if (targetSprite.rect.width > 0 && targetSprite.rect.height > 0)
            {
                // Converts the sprite's pixel pivot into the 0–1 ratio a RectTransform uses. E.g.
                // a 200×100 rect with pivot (100, 0) gives (0.5, 0), bottom center. The guard
                // avoids dividing by a zero width or height.
                Vector2 pivotRatio = targetSprite.pivot / new Vector2(targetSprite.rect.width, targetSprite.rect.height);
                rt.pivot = pivotRatio;
            }

            // 3. 先SetNativeSize，会同构Sprite的原始宽高对其进行初始化
            image.SetNativeSize();

            // An Image takes priority, so a SpriteRenderer on the same object is not updated.
            return;
        }

        // 普通 2D
        var spriteRenderer = go.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = targetSprite;
        }
    }

    /// <summary>
    /// 在 PrefabSpriteConfig 中根据 stage 找到对应的 StageSpriteData，找不到就退回第一个
    /// </summary>
    private StageSpriteData GetStageSpriteData(PrefabSpriteConfig cfg, E_GrowthStage stage)
    {
        if (cfg == null || cfg.stageSprites == null)
        {
            return null;
        }

        // Takes the first entry whose stage matches. If none matches, the fallback returns the
        // first non-null entry, so a requested stage missing from a list of two stages gets the
        // first listed one.
        StageSpriteData result = cfg.stageSprites.FirstOrDefault(s => s != null && s.stage == stage);

        if (result == null)
        {
            result = cfg.stageSprites.FirstOrDefault(s => s != null);
        }

        return result;
    }

    /// <summary>
    /// 将颜色应用到 Image / SpriteRenderer 以及 PlantNode
    /// </summary>
    private void RestoreNodeColor(PlantNode node, PlantNodeData data)
    {
        // Alpha is fixed at 1, so saved data cannot make a node transparent.
        var color = new Color(data.Red, data.Green, data.Blue, 1);

        node.NodeColor = color;

        var image = node.GetComponent<Image>();
        if (image != null)
        {
            image.color = color;
            // Same priority as for sprites: when an Image is present, the SpriteRenderer is left
            // alone.
            return;
        }

        var spriteRenderer = node.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
    }

    /// <summary>
    /// 清空当前渲染的植物对象
    /// </summary>
    private void ClearRenderedObjects()
    {
        if (plantRoot != null)
        {
            for (int i = plantRoot.childCount - 1; i >= 0; i--)
            {
                // Destroy is deferred to the end of the frame, so childCount and GetChild still
                // see these objects until then.
                Destroy(plantRoot.GetChild(i).gameObject);
            }
        }
    }
}
