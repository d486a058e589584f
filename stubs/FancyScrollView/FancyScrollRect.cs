// Stand-in for FancyScrollView's FancyScrollRect (the project's fork): a list of cells of one size with spacing and padding, driven by a Scroller.
using System;
using System.Collections.Generic;
using EasingCore;
using UnityEngine;

namespace FancyScrollView
{
    public enum ScrollDirection
    {
        Vertical,
        Horizontal
    }

    public class FancyScrollRectContext
    {
        public ScrollDirection ScrollDirection { get; set; }

        /// <summary>The length of the scroll area along the scroll axis.</summary>
        public Func<float> CalculateScrollSize { get; set; }
    }

    public abstract class FancyScrollRect<TItemData, TContext, TCell> : FancyScrollView<TItemData, TContext, TCell>
        where TContext : FancyScrollRectContext, new() where TCell : FancyCell<TItemData, TContext>
    {
        [SerializeField] protected float paddingHead;
        [SerializeField] protected float paddingTail;
        [SerializeField] protected float spacing;

        protected abstract float CellSize { get; }

        protected virtual bool Scrollable => MaxScrollPosition > 0f;

        protected Scroller Scroller => GetComponent<Scroller>();

        private float ScrollLength => 1f / Mathf.Max(cellInterval, 1e-2f) - 1f;

        private float PaddingHeadLength => (paddingHead - spacing * 0.5f) / (CellSize + spacing);

        private float MaxScrollPosition => ItemsSource.Count - ScrollLength + (paddingHead + paddingTail - spacing) / (CellSize + spacing);

        protected override void Initialize()
        {
            base.Initialize();
            Context.ScrollDirection = Scroller.ScrollDirection;
            Context.CalculateScrollSize = () => Scroller.ViewportSize + CellSize + spacing;
            AdjustCellIntervalAndScrollOffset();
            Scroller.OnValueChanged(p => UpdatePosition(ToFancyScrollViewPosition(Scrollable ? p : 0f)));
        }

        protected override void UpdateContents(IList<TItemData> items)
        {
            AdjustCellIntervalAndScrollOffset();
            base.UpdateContents(items);
            Scroller.SetTotalCount(items.Count);
        }

        protected override void Relayout()
        {
            AdjustCellIntervalAndScrollOffset();
            base.Relayout();
        }

        public virtual void JumpTo(int itemIndex, float alignment = 0.5f) => Scroller.Position = ToScrollerPosition(itemIndex, alignment);

        public virtual void ScrollTo(int index, float duration, Ease easing, float alignment = 0.5f, Action onComplete = null) =>
            Scroller.ScrollTo(ToScrollerPosition(index, alignment), duration, easing, onComplete);

        /// <summary>One cell and the viewport fill the 0..1 scale; the current item sits one cell in.</summary>
        protected virtual void AdjustCellIntervalAndScrollOffset()
        {
            // The layout is sized as if reuseCellMarginCount were 0. FancyScrollRect adds that
            // many extra cell lengths on each side, in this size, in CalculateScrollSize and in
            // the scroll limits. This stub has no such setting.
            var totalSize = Scroller.ViewportSize + CellSize + spacing;
            cellInterval = (CellSize + spacing) / totalSize;
            scrollOffset = cellInterval;
        }

        protected virtual float ToFancyScrollViewPosition(float position) =>
            position / Mathf.Max(ItemsSource.Count - 1, 1) * MaxScrollPosition - PaddingHeadLength;

        protected virtual float ToScrollerPosition(float position) =>
            (position + PaddingHeadLength) / MaxScrollPosition * Mathf.Max(ItemsSource.Count - 1, 1);

        /// <summary>Alignment 0 puts the item at the head of the viewport, 0.5 in the middle, 1 at the tail.</summary>
        protected virtual float ToScrollerPosition(float position, float alignment)
        {
            var offset = alignment * (ScrollLength - 1f) + (0.5f - alignment) * spacing / (CellSize + spacing);
            return ToScrollerPosition(Mathf.Clamp(position - offset, 0f, MaxScrollPosition));
        }
    }

    public abstract class FancyScrollRectCell<TItemData, TContext> : FancyCell<TItemData, TContext>
        where TContext : FancyScrollRectContext, new()
    {
        public override void UpdatePosition(float position)
        {
            var scrollSize = Context.CalculateScrollSize();
            var start = 0.5f * scrollSize;
            UpdatePosition(position, Mathf.Lerp(start, -start, position));
        }

        /// <summary>normalizedPosition on the 0..1 scale, localPosition along the axis from the view's centre.</summary>
        protected virtual void UpdatePosition(float normalizedPosition, float localPosition)
        {
            transform.localPosition = Context.ScrollDirection == ScrollDirection.Horizontal
                ? new Vector3(-localPosition, 0, 0)
                : new Vector3(0, localPosition, 0);
        }
    }
}
