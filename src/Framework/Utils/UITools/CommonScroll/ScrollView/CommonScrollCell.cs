/*
 * Scroll rect cell for FancyScrollView that passes updates to an optional ScrollCellLogic
 * component and otherwise places itself by setting its anchors along one axis from the normalized
 * scroll position.
 */
using FancyScrollView;
using UnityEngine;

namespace Framework.Utils.UITools.CommonScroll.ScrollView
{
    public class CommonScrollCell : FancyScrollRectCell<object, CommonContext>
    {
        private RectTransform _rectTransform;
        public float scaleOffset = 1.0f;
        public float positionOffset = 0f;
        public bool isHorizontal;
        
        [SerializeField]
        private ScrollCellLogic cellLogic;

        public bool hasSelected { get; protected set; }

        public override void Initialize()
        {
            // The RectTransform is cached once here, and UpdatePosition uses it on every frame.
            _rectTransform = transform as RectTransform;
         
            if (!cellLogic.IsNull())
            {
                cellLogic.OnInit(Context);
            }
        }

        public override void UpdateContent(object itemData)
        {
       
           hasSelected = Context.SelectedIndex == Index;
            if (!cellLogic.IsNull())
            {
                cellLogic.Index = Index;
                cellLogic.OnUpdateData(itemData, Index);
            }
        }

        protected override void UpdatePosition(float normalizedPosition,float localPosition)
        {
            if (!cellLogic.IsNull())
            {
                // The logic is always given 0 as the local position, unlike the grid cell, which
                // passes the real one.
                cellLogic.OnUpdatePosition(normalizedPosition,0);
                if (cellLogic.IsCustomPositionAnim())
                {
                    return;
                }
            }

            // Both anchors get the same value, which pins the cell at one point. Horizontal
            // example: position 0.5, scale 1, offset 0 gives x 0.5. Vertical flips the axis so
            // position 0 is the top: (1 - 0) × 1 + 0 gives y 1.
            if (isHorizontal)
            {
                _rectTransform.anchorMin = new Vector2(normalizedPosition * scaleOffset - positionOffset, _rectTransform.anchorMin.y);
                _rectTransform.anchorMax = new Vector2(normalizedPosition * scaleOffset - positionOffset, _rectTransform.anchorMax.y);
            }
            else
            {
                _rectTransform.anchorMin = new Vector2(_rectTransform.anchorMin.x,(1 - normalizedPosition) * scaleOffset + positionOffset);
                _rectTransform.anchorMax = new Vector2(_rectTransform.anchorMax.x, (1 - normalizedPosition) * scaleOffset + positionOffset);
            }
        }

        public override void RefreshCell(object obj)
        {
            cellLogic.OnRefresh(obj);
        }
    }
}
