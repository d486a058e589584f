/*
 * Follows the same display flow as the other node skins, for fruit. Init picks an entry by clamped
 * index, loads its atlas, records the atlas sprite count, shows the named sprite at native size
 * and aligns the pivot. Each missing piece logs an error and stops Init. UpdateSkin scales the
 * node by the fruit size derived from maturity, health and growth.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FruitNodeSkin : BaseNodeSkin
{
    [System.Serializable]
    public class FruitNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount; 
    }

    [SerializeField]
    private List<FruitNodeData> fruitNodeDataList;
  [SerializeField]
  private Image image;

  [HideInInspector]
  public FruitNodeData fruitNodeData;
  public override void Init(PlantNode node, int index)
    {
        if (fruitNodeDataList == null || fruitNodeDataList.Count == 0)
        {
            Debug.LogError($"[FruitNodeSkin.Init] fruitNodeDataList 为空或数量为 0。index={index}");
            return;
        }

        // Clamp needs Count - 1 to be at least 0, which the empty check above guarantees.
        index = Mathf.Clamp(index, 0, fruitNodeDataList.Count - 1);
        fruitNodeData = fruitNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = fruitNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        if (spriteAtlas == null)
        {
            Debug.LogError("[FruitNodeSkin] 图集为空, path = " + atlasPath);
            return;
        }

        fruitNodeData.imageCount = spriteAtlas.spriteCount;
        var sprite = spriteAtlas.GetSprite(fruitNodeData.imageName);

        if (sprite == null)
        {
            Debug.LogError("[FruitNodeSkin] 图集中找不到 sprite: " + fruitNodeData.imageName);
            return;
        }

        image.sprite = sprite;
        // Runs after the sprite is assigned because it sizes the rect from the current sprite's
        // pixels.
        image.SetNativeSize();
        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public override List<Vector2> NodeCreatePoints()
    {
        // Returns null, not an empty list.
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
        rootTransform.localScale = PlantGrowthConfig.Instance.GetFruitSize(condition,amount,efficiency) * Vector3.one;
        rootTransform.localPosition = Vector2.zero;
    }
}
