/*
 * Displays a leaf node like the other skins, but each entry also carries a list of points that
 * NodeCreatePoints hands out. Init picks the entry by clamped index, loads its atlas, records the
 * sprite count and shows the named sprite with a matching pivot. UpdateLeafNodeDataPoints and
 * GetAllLeafNodeData expose the entries for editing.
 */
using System.Collections.Generic;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using Plants.Components;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class LeafNodeSkin : BaseNodeSkin
{
    [System.Serializable]
    public class LeafNodeData
    {
        public string imageAtlasPath;
        public string imageName;
        public int imageCount;
        public int imageIndex;
        public List<Vector2> points = new List<Vector2>();
    }

    [SerializeField]
    private List<LeafNodeData> leafNodeDataList;
    [SerializeField]
    private Image image;

    [HideInInspector]
    public LeafNodeData leafNodeData;
    public override void Init(PlantNode node, int index)
    {
        index = Mathf.Clamp(index, 0, leafNodeDataList.Count - 1);
        leafNodeData = leafNodeDataList[index];

        var rt = transform as RectTransform;
        var atlasPath = leafNodeData.imageAtlasPath;
        var spriteAtlas = AssetManager.Instance.LoadAlwaysAsset<SpriteAtlas>(atlasPath);
        MonoBehaviour.print($"叶子的图集是否为空{spriteAtlas==null}");
        leafNodeData.imageCount = spriteAtlas.spriteCount; 
        MonoBehaviour.print($"图片数量{leafNodeData.imageCount}");
        var sprite = spriteAtlas.GetSprite(leafNodeData.imageName);
        image.sprite = sprite;
        image.SetNativeSize();

        rt.pivot = sprite.pivot / new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public override List<Vector2> NodeCreatePoints()
    {
        // Returns the entry's own list, not a copy, so changes made by the caller alter the stored
        // points.
        return leafNodeData.points;
    }

    public override void UpdateSkin()
    {
        var data=Account.Instance.AccountGameData.CultivateData.CalculatePlantStats();
        var condition=data.maturity;
        var amount= data.health;
        var efficiency = data.growth;
        var rootTransform = transform as RectTransform;
        rootTransform.localRotation = Quaternion.identity;
        rootTransform.localScale = PlantGrowthConfig.Instance.GetLeafSize(condition,amount,efficiency) * Vector3.one;
        rootTransform.localPosition = Vector2.zero;
    }

    public void UpdateLeafNodeDataPoints(int index, List<Vector2> points)
    {
        // Indexes outside the list are ignored. Replacing the points of the entry that Init chose
        // also changes what NodeCreatePoints returns, because leafNodeData is that same entry
        // object.
        if(index >= 0 && index < leafNodeDataList.Count)
        {
            leafNodeDataList[index].points = points;
        }
    }

    public List<LeafNodeData> GetAllLeafNodeData()    
    {
        // Returns the live serialized list, not a copy.
        return leafNodeDataList;
    }
}
