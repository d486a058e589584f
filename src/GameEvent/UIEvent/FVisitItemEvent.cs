/*
 * RefreshNews reuses the number of EventCode.GAME_OnCreateNews, so both codes are the same value.
 */
namespace GameEvent.UIEvent
{
    /// <summary>
    /// 界面刷新事件
    /// </summary>
    public enum FVisitItemEvent
    {
        RefreshNews = EventCode.GAME_OnCreateNews,
        RefreshMoney = 100001
    }
}
