namespace System.ScriptListener
{
    /// <summary>
    /// SystemScript 处理的事件
    /// </summary>
    public enum EEvents
    {
        /// <summary>
        /// 新增/扣除游戏币（带符号的数量）
        /// </summary>
        OnAddGold = 10004
    }
}
