// Stand-in for FancyScrollView's FancyGridView (the project's fork): rows of cell groups, each group holding a fixed number of cells.
using System;
using System.Collections.Generic;
using System.Linq;
using EasingCore;
using UnityEngine;

namespace FancyScrollView
{
    public class FancyGridViewContext : FancyScrollRectContext
    {
        public GameObject CellTemplate { get; set; }

        public Func<int> GetGroupCount { get; set; }

        public Func<float> GetStartAxisSpacing { get; set; }

        public Func<float> GetCellSize { get; set; }
    }

    public abstract class FancyGridView<TItemData, TContext, TGroup> : FancyScrollRect<TItemData[], TContext, TGroup>
        where TContext : FancyGridViewContext, new() where TGroup : FancyCell<TItemData[], TContext>
    {
        /// <summary>Spacing between the cells of a row.</summary>
        [SerializeField] protected float startAxisSpacing;
        /// <summary>Cells in a row.</summary>
        [SerializeField] protected int startAxisCellCount = 4;
        [SerializeField] protected Vector2 cellSize = new Vector2(100, 100);

        [NonSerialized] private GameObject _cellGroupTemplate;

        protected override GameObject CellPrefab => _cellGroupTemplate;

        protected override float CellSize => Scroller.ScrollDirection == ScrollDirection.Horizontal ? cellSize.x : cellSize.y;

        protected override void Initialize()
        {
            base.Initialize();
            Context.GetGroupCount = () => startAxisCellCount;
            Context.GetStartAxisSpacing = () => startAxisSpacing;
            Context.GetCellSize = () => Scroller.ScrollDirection == ScrollDirection.Horizontal ? cellSize.y : cellSize.x;
            SetupCellTemplate();
        }

        /// <summary>Calls Setup with the cell template.</summary>
        protected abstract void SetupCellTemplate();

        /// <summary>Makes the row template: an inactive object with the group component, filled with copies of the cell template.</summary>
        protected void Setup<TGroupType>(FancyCell<TItemData, TContext> cellTemplate) where TGroupType : TGroup
        {
            Context.CellTemplate = cellTemplate.gameObject;
            _cellGroupTemplate = new GameObject("Group", typeof(RectTransform));
            _cellGroupTemplate.SetActive(false);
            _cellGroupTemplate.transform.SetParent(cellContainer != null ? cellContainer : transform, false);
            _cellGroupTemplate.AddComponent<TGroupType>();
        }

        /// <summary>Splits the items into rows of startAxisCellCount.</summary>
        public virtual void UpdateContents(IList<TItemData> items)
        {
            var rows = items.Select((item, i) => (item, i)).GroupBy(x => x.i / startAxisCellCount, x => x.item)
                .Select(g => g.ToArray()).ToArray();
            UpdateContents(rows);
        }

        public override void JumpTo(int itemIndex, float alignment = 0.5f) => base.JumpTo(itemIndex / startAxisCellCount, alignment);

        public override void ScrollTo(int itemIndex, float duration, Ease easing, float alignment = 0.5f, Action onComplete = null) =>
            base.ScrollTo(itemIndex / startAxisCellCount, duration, easing, alignment, onComplete);
    }

    /// <summary>A row of a grid: its cells get the items of the row.</summary>
    public abstract class FancyCellGroup<TItemData, TContext, TCell> : FancyCell<TItemData[], TContext>
        where TContext : FancyGridViewContext, new() where TCell : FancyGridViewCell<TItemData, TContext>
    {
        [NonSerialized] protected TCell[] Cells;

        public override void Initialize()
        {
            Cells = Enumerable.Range(0, Context.GetGroupCount())
                .Select(_ => Instantiate(Context.CellTemplate, transform).GetComponent<TCell>()).ToArray();
            foreach (var cell in Cells)
            {
                cell.SetContext(Context);
                cell.Initialize();
            }
        }

        public override void UpdateContent(TItemData[] contents)
        {
            for (int i = 0; i < Cells.Length; i++)
            {
                Cells[i].Index = Index * Cells.Length + i;
                Cells[i].SetVisible(i < contents.Length);
                if (i >= contents.Length) continue;
                Cells[i].SetGridPosition(Index, i);
                Cells[i].UpdateContent(contents[i]);
            }
        }

        public override void UpdatePosition(float position)
        {
            foreach (var cell in Cells) cell.UpdatePosition(position);
        }

        public override void RefreshCell(TItemData[] contents)
        {
            for (int i = 0; i < contents.Length && i < Cells.Length; i++) Cells[i].RefreshCell(contents[i]);
        }

        /// <summary>The cell showing the item of that index; null when this row has none.</summary>
        public TCell GetCell(int index) => Cells.FirstOrDefault(c => c.Index == index);
    }

    public abstract class FancyGridViewCell<TItemData, TContext> : FancyScrollRectCell<TItemData, TContext>
        where TContext : FancyGridViewContext, new()
    {
        [NonSerialized] private int _column;

        /// <summary>The cell's row and column in the grid.</summary>
        public virtual void SetGridPosition(int row, int column) => _column = column;

        protected override void UpdatePosition(float normalizedPosition, float localPosition)
        {
            var cellSize = Context.GetCellSize();
            var groupCount = Context.GetGroupCount();
            var positionInGroup = (cellSize + Context.GetStartAxisSpacing()) * (_column - (groupCount - 1) * 0.5f);
            transform.localPosition = Context.ScrollDirection == ScrollDirection.Horizontal
                ? new Vector3(-localPosition, -positionInGroup, 0)
                : new Vector3(positionInGroup, localPosition, 0);
        }
    }
}
