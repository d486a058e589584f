/*
 * Displays a flower node. Init clamps the index into the configured entries, loads that entry's
 * atlas, shows its named sprite at native size and sets the pivot from the sprite. It returns
 * early with an error log when the list is empty, the atlas fails to load or the sprite is absent.
 * UpdateSkin rescales the node from current plant stats, and no creation points are offered.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FlowerNodeSkin : BaseNodeSkin
{
    [System.Serializable]
    public class FlowerNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount; 
    }

    [SerializeField]
    private List<FlowerNodeData> flowerNodeDataList;
    [SerializeField]
    private Image image;

    [HideInInspector]
    public FlowerNodeData flowerNodeData;
    public override void Init(PlantNode node, int index)
    {
        if (flowerNodeDataList == null || flowerNodeDataList.Count == 0)
        {
            Debug.LogError($"[FlowerNodeSkin.Init] flowerNodeDataList 为空或数量为 0。index={index}");
            return;
        }

        // Clamping means any index selects some entry; for example, index 5 with two entries uses
        // entry 1.
        index = Mathf.Clamp(index, 0, flowerNodeDataList.Count - 1);
        flowerNodeData = flowerNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = flowerNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        if (spriteAtlas == null)
        {
            Debug.LogError("[FlowerNodeSkin] 图集为空, path = " + atlasPath);
            return;
        }

        // Replaced by the atlas's actual sprite count whenever the atlas loads.
        flowerNodeData.imageCount = spriteAtlas.spriteCount;
        var sprite = spriteAtlas.GetSprite(flowerNodeData.imageName);

        if (sprite == null)
        {
            Debug.LogError("[FlowerNodeSkin] 图集中找不到 sprite: " + flowerNodeData.imageName);
            return;
        }

        image.sprite = sprite;
        image.SetNativeSize();
        // Converts the pixel pivot to a normalized one: a (50, 100) pivot on a 100x100 sprite
        // becomes (0.5, 1).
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
        // Rotation and position are reset on each update, so only the stat-driven uniform scale
        // remains of any earlier transform.
        rootTransform.localRotation = Quaternion.identity;
        rootTransform.localScale = PlantGrowthConfig.Instance.GetFlowerSize(condition,amount,efficiency) * Vector3.one;
        rootTransform.localPosition = Vector2.zero;
    }

    
}
