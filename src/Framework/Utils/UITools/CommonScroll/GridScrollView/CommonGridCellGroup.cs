/*
 * Fixes FancyScrollView's generic cell group to object items, CommonGridContext and
 * CommonGridCell.
 */
using FancyScrollView;

namespace Framework.Utils.UITools.CommonScroll.GridScrollView
{
    public class CommonGridCellGroup : FancyCellGroup<object, CommonGridContext, CommonGridCell>
    {
        
    }
}
