/*
 * Chooses one of three placements for a scroll target inside the viewport.
 */
namespace Framework.Utils.UITools.CommonScroll
{
    /// <summary>
    /// 滚动/跳转后目标项在视口中的位置
    /// </summary>
    public enum Alignment
    {
        Upper,
        Middle,
        Lower
    }
}
