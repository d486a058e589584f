/*
 * Displays one node of a crop tree as a UI image. RefreshSkin stores the node data and its type on
 * the entity. It then applies the sprite, pivot, native size, rotation, scale and anchored
 * position from the node's EntityData.
 */
using Framework.Asset;
using Framework.GamePool;
using Framework.Utils;
using Framework.Utils.Extend;
using Framework.Utils.SingletonTemplate;
using UnityEngine;
using UnityEngine.UI;

namespace Game.CropSystem.Components
{
    public class CropNodeEntity :  NonePoolObject
    {
        [SerializeField] 
        private Image Img;
        [SerializeField] 
        private RectTransform Rect;

        [HideInInspector]
        public ECropNodeType Type;

        [HideInInspector]
        public CropNodeData Data;

        /// <summary>
        /// Set by CropNodeEntityRender to this entity's place in the order the nodes were created.
        /// </summary>
        [HideInInspector]
        public int Index;

        public void RefreshSkin(CropNodeData data)
        {
            Data = data;
            this.Type = data.Type;
            UpdateImage(data);
        }

        /// <summary>
        /// 更新节点图片
        /// </summary>
        private void UpdateImage(CropNodeData data)
        {
            // The configured sprite is set first, so SetNativeSize sizes the rect from it; pivot is
            // set before the transform values so position and rotation use the configured pivot.
            if (data.EntityData != null)
            {
                // An empty sprite name keeps the sprite this reused instance already had, and
                // SetNativeSize then sizes from that sprite; with null EntityData nothing here
                // changes.
                if (!string.IsNullOrEmpty(data.EntityData.SpriteName))
                {
                    Img.sprite = MgrBase<AssetManager>.Instance.LoadAlwaysAsset<Sprite>(data.EntityData.SpriteName);
                }
                Rect.pivot = data.EntityData.ImgPivot;
                Img.SetNativeSize();
                Rect.transform.localRotation = Quaternion.Euler(0,0, data.EntityData.RotationEuler);
                Rect.transform.localScale =new Vector3(data.EntityData.Scale.x,data.EntityData.Scale.y,1);
                Rect.anchoredPosition = data.EntityData.Position;
            }
        }
    }
}
