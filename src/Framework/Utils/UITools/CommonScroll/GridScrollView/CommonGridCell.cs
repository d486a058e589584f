/*
 * Grid cell for FancyScrollView that passes each lifecycle step to a ScrollCellLogic component.
 * The view calls SetGridPosition, UpdateContent and UpdatePosition, and the cell copies the row,
 * column and index onto the logic and computes hasSelected from the shared context.
 */
using FancyScrollView;
using UnityEngine;

namespace Framework.Utils.UITools.CommonScroll.GridScrollView
{
    public class CommonGridCell : FancyGridViewCell<object, CommonGridContext>
    {
        [SerializeField]
        private ScrollCellLogic cellLogic;

        public bool hasSelected { get; protected set; }

        public ScrollCellLogic CellLogic => cellLogic;

        public override void Initialize()
        {
            if (!cellLogic.IsNull())
            {
                cellLogic.OnInit(Context);
            }
        }

        public override void SetGridPosition(int row, int column)
        {
            // The row, column and index are stored before the base positions the cell, so the
            // logic holds them when later updates arrive.
            CellLogic.CellColIndex = column;
            CellLogic.CellRowIndex = row;
            CellLogic.Index = Index;
            base.SetGridPosition(row, column);
        }

        public override void UpdateContent(object itemData)
        {
            // The selection is read from the shared context on each content update, so changing
            // SelectedIndex needs a refresh before hasSelected changes.
            hasSelected = Context.SelectedIndex == Index;
            if (!cellLogic.IsNull())
            {
                cellLogic.OnUpdateData(itemData, Index);
            }
        }

        protected override void UpdatePosition(float normalizedPosition, float localPosition)
        {
            if (!cellLogic.IsNull())
            {
                cellLogic.OnUpdatePosition(normalizedPosition,localPosition);
                // When the logic runs its own position animation, the base grid placement is
                // skipped completely.
                if (cellLogic.IsCustomPositionAnim())
                {
                    return;
                }
            }
            
            base.UpdatePosition(normalizedPosition, localPosition);
        }

        public override void RefreshCell(object obj)
        {
            cellLogic.OnRefresh(obj);
        }

        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);
            cellLogic.OnSetVisible(visible);
        }
    }
}
