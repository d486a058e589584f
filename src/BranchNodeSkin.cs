/*
 * Shows one branch sprite. Init picks a configured entry by index, loads that entry's sprite
 * atlas, displays the named sprite at native size and matches the pivot to the sprite's own pivot,
 * logging an error and stopping at the first missing piece. UpdateSkin later resets rotation and
 * position and scales the node uniformly from the account's current plant stats. SetSprite repeats
 * the display steps for a sprite that is passed in directly.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BranchNodeSkin : BaseNodeSkin
{
    [SerializeField]
    private List<BranchNodeData> branchNodeDataList;
  [SerializeField]
  private Image image;

  [HideInInspector]
  public BranchNodeData branchNodeData;
  /// <summary>
  /// Reads 0 rather than throwing when the list was never assigned.
  /// </summary>
  public int BranchDataCount => branchNodeDataList?.Count ?? 0;
  public override void Init(PlantNode node,int index)
    {
        if (branchNodeDataList == null || branchNodeDataList.Count == 0)
        {
            Debug.LogError($"[BranchNodeSkin.Init] branchNodeDataList 为空或数量为 0。index={index}");
            return;
        }

        // Out-of-range indexes snap to the nearest entry: with three entries, 7 becomes 2 and -1
        // becomes 0.
        index = Mathf.Clamp(index, 0, branchNodeDataList.Count - 1);
        // Holds the list's own entry object, so later writes through branchNodeData, such as
        // imageCount below, change that entry too.
        branchNodeData = branchNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = branchNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        if (spriteAtlas == null)
        {
            Debug.LogError("[BranchNodeSkin] 图集为空, path = " + atlasPath);
            return;
        }

        branchNodeData.imageCount = spriteAtlas.spriteCount;
        var sprite = spriteAtlas.GetSprite(branchNodeData.imageName);

        if (sprite == null)
        {
            Debug.LogError("[BranchNodeSkin] 图集中找不到 sprite: " + branchNodeData.imageName);
            return;
        }

        image.sprite = sprite;
        image.SetNativeSize();
        // Sprite.pivot is in pixels, while a RectTransform pivot is a 0-1 fraction of its size: a
        // pivot of (32, 0) on a 64x128 sprite gives (0.5, 0).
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
        // One float derived from maturity, health and growth scales all three axes equally.
        rootTransform.localScale = PlantGrowthConfig.Instance.GetBranchSize(condition,amount,efficiency) * Vector3.one;
        rootTransform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Skips the atlas step and leaves branchNodeData as it was; a null sprite or an unbound Image
    /// only logs an error.
    /// </summary>
    public void SetSprite( Sprite sprite)
    {
        if (sprite == null)
        {
            Debug.LogError("[BranchNodeSkin] SetSprite 传入 sprite 为空");
            return;
        }

        if (image == null)
        {
            Debug.LogError("[BranchNodeSkin] Image 组件未绑定");
            return;
        }

        image.sprite = sprite;
        image.SetNativeSize();

        var rt = transform as RectTransform;
        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }
    [System.Serializable]
    public class BranchNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount; 
    }
}
