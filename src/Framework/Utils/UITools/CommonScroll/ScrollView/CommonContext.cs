using System;
using FancyScrollView;

namespace Framework.Utils.UITools.CommonScroll.ScrollView
{
    /// <summary>
    /// State shared by all list cells. A SelectedIndex of -1 means nothing is selected.
    /// </summary>
    public class CommonContext : FancyScrollRectContext, IScrollContext
    {
        public int SelectedIndex = -1;

        public Action<ScrollCellLogic> OnCellClicked;

        public int CurSelectedIndex()
        {
            return SelectedIndex;
        }

        public void CellClickedAction(ScrollCellLogic cellLogic)
        {
            OnCellClicked?.Invoke(cellLogic);
        }
    }
}
