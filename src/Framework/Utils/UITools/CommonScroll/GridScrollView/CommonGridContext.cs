/*
 * State shared by the grid view and all its cells: the selected index, a caller-supplied object
 * and the cell click callback.
 */
using System;
using FancyScrollView;

namespace Framework.Utils.UITools.CommonScroll.GridScrollView
{
    public class CommonGridContext : FancyGridViewContext, IScrollContext
    {
        /// <summary>
        /// -1 means nothing is selected, which is how GetCurSelectionCell tells that case apart.
        /// </summary>
        public int SelectedIndex = -1;

        public object CustomObj;
        
        public Action<ScrollCellLogic> OnCellClicked;

        public int CurSelectedIndex()
        {
            return SelectedIndex;
        }

        public void CellClickedAction(ScrollCellLogic cellLogic)
        {
            OnCellClicked?.Invoke(cellLogic);
        }

        public T GetCustomData<T>()
        {
            if (CustomObj!=null)
            {
                // This is a direct cast, so asking for a type the stored object is not throws
                // InvalidCastException.
                return (T)CustomObj;
            }

            return default(T);
        }
    }
}
