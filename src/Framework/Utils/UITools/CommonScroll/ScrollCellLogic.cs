/*
 * Base component for a cell's content. Subclasses receive the shared context in OnInit and item
 * data in OnUpdateData or OnRefresh. They may also get position and visibility notifications,
 * whose defaults do nothing.
 */
using UnityEngine;

namespace Framework.Utils.UITools.CommonScroll
{
    /// <summary>
    /// 列表/网格单元格的内容逻辑，由 CommonScrollCell 与 CommonGridCell 调用
    /// </summary>
    public abstract class ScrollCellLogic : MonoBehaviour
    {
        /// <summary>
        /// 当前显示的数据下标
        /// </summary>
        public int Index { get; set; }

        public int CellRowIndex { get; set; }

        public int CellColIndex { get; set; }

        public abstract void OnInit(IScrollContext context);

        public abstract void OnUpdateData(object data, int index);

        public abstract void OnRefresh(object data);

        /// <summary>
        /// The default does nothing; override it together with IsCustomPositionAnim returning true
        /// to place the cell yourself.
        /// </summary>
        public virtual void OnUpdatePosition(float normalizedPosition, float localPosition)
        {
        }

        /// <summary>
        /// 为 true 时单元格不做默认摆放，位置由 OnUpdatePosition 自行处理
        /// </summary>
        public virtual bool IsCustomPositionAnim()
        {
            return false;
        }

        public virtual void OnSetVisible(bool visible)
        {
        }
    }
}
