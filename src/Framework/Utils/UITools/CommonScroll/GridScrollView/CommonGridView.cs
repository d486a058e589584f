/*
 * Grid scroll view over object items built on FancyGridView, where each pooled CommonGridCellGroup
 * is one row of cells. Items come in through UpdateScroll, the selection is held in the shared
 * CommonGridContext, and ScrollTo and JumpTo set the selection before moving. The padding and
 * spacing setters relayout at once, and two serialized flags can turn off the base offset
 * adjustment and position conversion.
 */
using System;
using System.Collections.Generic;
using EasingCore;
using FancyScrollView;
using UnityEngine;

namespace Framework.Utils.UITools.CommonScroll.GridScrollView
{
 
    public class CommonGridView : FancyGridView<object, CommonGridContext, CommonGridCellGroup>
    {
        [SerializeField] private CommonGridCell cellPrefab;
        [SerializeField] private bool adjustCellIntervalAndScrollOffset = true;
        [SerializeField]
        private bool hasRect = true;
        
        protected override void SetupCellTemplate()
        {  
            // Each row group is built from the single cellPrefab template.
            Setup<CommonGridCellGroup>(cellPrefab);
 
        }
        public float PaddingTop
        {
            get { return paddingHead; }

            set
            {
                // Every layout setter writes the base field and calls Relayout, so the change
                // appears without a reload.
                paddingHead = value;
                Relayout();
            }
        }

        public float PaddingBottom
        {
            get { return paddingTail; }
            set
            {
                paddingTail = value;
                Relayout();
            }
        }

        public float SpacingY
        {
            get { return spacing; }
            set
            {
                spacing = value;
                Relayout();
            }
        }
        /// <summary>
        /// 每行的间距
        /// </summary>
        public float SpacingX
        {
            get
            {
                return startAxisSpacing;
            }
            set
            {
                startAxisSpacing = value;
                Relayout();
            }
        }
        protected override void AdjustCellIntervalAndScrollOffset()
        {
            // When the flag is off, the base never adjusts the cell interval or scroll offset.
            if (adjustCellIntervalAndScrollOffset)
            {
                base.AdjustCellIntervalAndScrollOffset();
            }
        }
        protected override float ToFancyScrollViewPosition(float position)
        {
            // When hasRect is off, positions pass through unchanged.
            if (hasRect)
            {
                return base.ToFancyScrollViewPosition(position);
            }
            return position;
        }
        public virtual void UpdateSelection(int index)
        {
          
            // Setting the same index again is skipped to avoid a full Refresh. Otherwise Refresh
            // reruns UpdateContent on the cells so their hasSelected values follow the new index.
            if (Context.SelectedIndex == index)
            {
                return;
            }
            
            
            Context.SelectedIndex = index;
            Refresh();
           
        }

        public void OnCellClicked(Action<ScrollCellLogic> callback)
        {
            Context.OnCellClicked = callback;
        }

        public void ScrollTo(int index, float duration, Ease easing, Alignment alignment = Alignment.Middle)
        {
            // The selection is updated before scrolling, so cells show the new selection while
            // they move.
            UpdateSelection(index);
            ScrollTo(index, duration, easing, GetAlignment(alignment));
        }
        
        public void JumpTo(int index, Alignment alignment = Alignment.Middle)
        {
            UpdateSelection(index);
            JumpTo(index, GetAlignment(alignment));
        }
        
        private float GetAlignment(Alignment alignment)
        {
            // Upper maps to 0, Middle to 0.5 and Lower to 1. Any other value falls back to Middle.
            switch (alignment)
            {
                case Alignment.Upper:
                    return 0f;
                case Alignment.Middle:
                    return 0.5f;
                case Alignment.Lower:
                    return 1f;
            }

            return GetAlignment(Alignment.Middle);
        }
        
        private static readonly List<object> NoneList = new List<object>();

        public CommonGridCell GetCurSelectionCell()
        {
            if (Context.SelectedIndex != -1)
            {
                // Only visible pooled groups are searched, so a selection whose row is scrolled
                // out returns null. With 4 cells per row, index 9 lies in row 2.
                foreach (var group in pool)
                {
                    // A group is a row, so its index is the item's index over the row length.
                    if (group.IsVisible && group.Index == Context.SelectedIndex / startAxisCellCount)
                    {
                        return group.GetCell(Context.SelectedIndex);
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="items"></param>
        /// <typeparam name="T"></typeparam>
        public void UpdateScroll<T>(IList<T> items)
        {
            // Items are boxed into an object array because the view's item type is object. Null or
            // empty input clears the view using one shared empty list.
            if (items != null && items.Count > 0)
            {
                object[] objects = new object[items.Count];
                for (int i = 0; i < items.Count; ++i)
                {
                    objects[i] = items[i];
                }
                UpdateContents(objects);
            }
            else
            {
                UpdateContents(NoneList);
            }
        }
        
        public void Init()
        {
            // 切换prefab状态与否
            cellPrefab.gameObject.SetActive(false);
        }
    }
}
