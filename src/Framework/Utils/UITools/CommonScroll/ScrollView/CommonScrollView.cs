/*
 * Single-axis scroll view built on FancyScrollRect that shows object items in CommonScrollCell
 * cells. It takes its cell size from the prefab's size along the scroll axis, sets the selection
 * in the shared CommonContext before scrolling or jumping, and passes the scroller's selection
 * changes to OnSelectCell. Init must run before use, since it registers that selection handler.
 */
using System;
using System.Collections.Generic;
using EasingCore;
using FancyScrollView;
using UnityEngine;

namespace Framework.Utils.UITools.CommonScroll.ScrollView
{
    public class CommonScrollView : FancyScrollRect<object, CommonContext, CommonScrollCell>
    {
        [SerializeField] private bool adjustCellIntervalAndScrollOffset = true;
        [SerializeField] private float cellSize = 100;
        [SerializeField] private bool hasRect = false;
        [SerializeField]
        private GameObject cellPrefab;
        protected override float CellSize => cellSize;

        protected override GameObject CellPrefab => cellPrefab;
        public int DataCount => ItemsSource.Count;

        public Action<int> OnSelectCell;
        public bool HasDrag = true;

        /// <summary>
        /// Dragging is turned on or off through HasDrag, which the base reads as Scrollable.
        /// </summary>
        protected override bool Scrollable => HasDrag;
        public float PaddingTop
        {
            get { return paddingHead; }

            set
            {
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

        public float Spacing
        {
            get { return spacing; }
            set{

                spacing = value;
                Relayout();
            }
        }

        protected override void AdjustCellIntervalAndScrollOffset()
        {
            if (adjustCellIntervalAndScrollOffset)
            {
                base.AdjustCellIntervalAndScrollOffset();
            }
        }
        protected override float ToFancyScrollViewPosition(float position)
        {
            if (hasRect)
            {
                return base.ToFancyScrollViewPosition(position);
            }
            return position;
        }
        public void OnCellClicked(Action<ScrollCellLogic> callback)
        {
            Context.OnCellClicked = callback;
        }
        public void UpdateData(IList<object> items)
        {
            // The cell size is read again from the prefab before each content update, so a changed
            // prefab size shows up on the next update. This needs cellPrefab to be assigned.
            RefreshCellSize();
            UpdateContents(items);
        }
        
        public void ScrollTo(int index, float duration, Ease easing, Alignment alignment = Alignment.Middle)
        {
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
            switch (alignment)
            {
                case Alignment.Upper:
                    return 0f;
                case Alignment.Middle:
                    return 0.5f;
                case Alignment.Lower:
                    return 1f;
            }

            // Values other than Upper, Middle or Lower fall back to Middle's 0.5.
            return GetAlignment(Alignment.Middle);
        }
        
        private void UpdateSelection(int index)
        {
            // An unchanged index skips Refresh. Otherwise Refresh redraws the cells so their
            // hasSelected values follow the new index.
            if (Context.SelectedIndex == index)
            {
                return;
            }
       
            Context.SelectedIndex = index;
            Refresh();
        }

        public void Init()
        {
            // Without a prefab the template hiding and size reading are skipped, but the selection
            // handler is still registered.
            if (CellPrefab != null)
            {
                // 切换prefab状态与否
                CellPrefab.SetActive(false);
                // 刷新设置cellsize
                RefreshCellSize();
            }
            Scroller.OnSelectionChanged(OnSelectItem);
        }

        /// <summary>
        /// 刷新一下cellsize
        /// </summary>
        private void RefreshCellSize()
        {
            RectTransform rect = CellPrefab.transform as RectTransform;
            if (rect != null)
            {
                // The size is taken along the scroll axis: width for horizontal, height for
                // vertical. A 200 by 80 prefab gives 200 when horizontal and 80 when vertical.
                cellSize = Scroller.ScrollDirection == ScrollDirection.Horizontal ? rect.sizeDelta.x : rect.sizeDelta.y;
            }
        }

        private void OnSelectItem(int index)
        {
            // Selection changes from the scroller write SelectedIndex directly and skip Refresh,
            // unlike UpdateSelection, so cells keep their hasSelected until their next content
            // update.
            Context.SelectedIndex = index;
            OnSelectCell?.Invoke(index);
        }

        

        public void UpdateScroll(IList<object> items)
        {
            UpdateData(items);
        }
    }
}
