namespace GameEvent.UIEvent
{
    /// <summary>
    /// 界面发出的事件
    /// </summary>
    public enum EUIEventID
    {
        AddMoneyEvent = 10004
    }
}
