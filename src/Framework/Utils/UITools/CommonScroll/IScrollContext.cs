/*
 * Cells use this to read the current selection index and to report their own clicks.
 */
namespace Framework.Utils.UITools.CommonScroll
{
    /// <summary>
    /// 单元格共享的列表状态
    /// </summary>
    public interface IScrollContext
    {
        int CurSelectedIndex();

        void CellClickedAction(ScrollCellLogic cellLogic);
    }
}
