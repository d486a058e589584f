/*
 * Displays the plant's root. Init follows the shared skin flow: clamped entry, atlas load, sprite
 * count, native-size sprite and pivot. It stops with an error at an empty list, a missing atlas or
 * a missing sprite. UpdateSkin differs from the other skins in where the stat-derived size is
 * applied.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class RootNodeSkin : BaseNodeSkin
{
    [System.Serializable]
    public class RootNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount; 
    }

    [SerializeField]
    private List<RootNodeData> rootNodeDataList;
    [SerializeField]
    private Image image;

    [HideInInspector]
    public RootNodeData rootNodeData;
    public override void Init(PlantNode node,int index)
    {
        if (rootNodeDataList == null || rootNodeDataList.Count == 0)
        {
            Debug.LogError($"[RootNodeSkin.Init] rootNodeDataList 为空或数量为 0, index={index}");
            return;
        }

        // Clamped so any index picks a real entry; index 4 with one entry uses entry 0.
        index = Mathf.Clamp(index, 0, rootNodeDataList.Count - 1);
        rootNodeData = rootNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = rootNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        if (spriteAtlas == null)
        {
            Debug.LogError("[RootNodeSkin] 图集为空, path = " + atlasPath);
            return;
        }

        rootNodeData.imageCount = spriteAtlas.spriteCount;
        var sprite = spriteAtlas.GetSprite(rootNodeData.imageName);

        if (sprite == null)
        {
            Debug.LogError("[RootNodeSkin] 图集中找不到 sprite: " + rootNodeData.imageName);
            return;
        }

        image.sprite = sprite;
        image.SetNativeSize();
        // The pixel pivot divided by the sprite size gives the fraction a RectTransform uses: (16,
        // 16) on a 32x64 sprite gives (0.5, 0.25).
        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }


    public override List<Vector2> NodeCreatePoints()
    {
        return null;
    }

    public override void UpdateSkin()
    {
        var data=Account.Instance.AccountGameData.CultivateData.CalculatePlantStats();
        var condition=data.maturity;
        var amount= data.health;
        var efficiency = data.growth;
        var rootTransform = transform as RectTransform;
        rootTransform.localRotation = Quaternion.identity;
        rootTransform.localScale = Vector3.one;

        float internalSize =
            PlantGrowthConfig.Instance.GetRootSize(condition,amount,efficiency);

        // 节点本身保持原尺寸，只缩放内部图片
        if (this.image != null)
        {
            // Skipped when no Image is bound, leaving only the rotation and scale reset applied.
            this.image.rectTransform.localScale = Vector3.one * internalSize;
        }
    }
}
