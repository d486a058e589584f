/*
 * Displays the seed node from either an atlas entry chosen by clamped index in Init or a sprite
 * handed straight to InitFromSprite. Both paths show the sprite at native size and set the pivot
 * from it. UpdateSkin ignores plant stats and only resets rotation, scale and position.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SeedNodeSkin : BaseNodeSkin
{
    [SerializeField]
    private List<SeedNodeData> seedNodeDataList;
  [SerializeField]
  private Image image;

  [HideInInspector]
  public SeedNodeData seedNodeData;
  public override void Init(PlantNode node, int index)
    {
        index = Mathf.Clamp(index, 0, seedNodeDataList.Count - 1);
        // Clamping keeps the index within the entries; for example, 3 with two entries reads entry
        // 1.
        seedNodeData = seedNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = seedNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        if (spriteAtlas == null)
        {
            Debug.LogError("[SeedNodeSkin] 图集为空, path = " + atlasPath);
            return;
        }

        // The atlas's sprite count replaces the configured imageCount on the chosen entry.
        seedNodeData.imageCount = spriteAtlas.spriteCount;
        var sprite = spriteAtlas.GetSprite(seedNodeData.imageName);

        if (sprite == null)
        {
            Debug.LogError("[SeedNodeSkin] 图集中找不到 sprite: " + seedNodeData.imageName);
            return;
        }

        image.sprite = sprite;
        image.SetNativeSize();
        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public override List<Vector2> NodeCreatePoints()
    {
        return null;
    }
    /// <summary>
    /// Bypasses the atlas and leaves seedNodeData unchanged; a null sprite logs an error and
    /// returns before the Image is touched.
    /// </summary>
    public void InitFromSprite(PlantNode node, Sprite sprite)
    {
        if (sprite == null)
        {
            Debug.LogError("[SeedNodeSkin.InitFromSprite] sprite 为空");
            return;
        }

        var rt = transform as RectTransform;
        image.sprite = sprite;
        image.SetNativeSize();
        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public override void UpdateSkin()
    {
        var rootTransform = transform as RectTransform;
        rootTransform.localRotation = Quaternion.identity;
        // Seeds keep a fixed unit scale whatever the plant stats are.
        rootTransform.localScale = Vector3.one;
        rootTransform.localPosition = Vector2.zero;
    }

    [System.Serializable]
    public class SeedNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount; 
    }
}
