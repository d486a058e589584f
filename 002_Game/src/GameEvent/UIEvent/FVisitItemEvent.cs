namespace GameEvent.UIEvent
{
    /// <summary>
    /// 界面刷新事件
    /// </summary>
    public enum FVisitItemEvent
    {
        RefreshNews = 2001,
        RefreshMoney = 100001
    }
}
