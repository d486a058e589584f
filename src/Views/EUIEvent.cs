namespace Views
{
    /// <summary>
    /// 培育界面发出的事件
    /// </summary>
    public enum EUIEvent
    {
        /// <summary>按带符号的数额增减金币</summary>
        GoldCurrencyChange = 10004,

        /// <summary>一个培育阶段完成</summary>
        CultivationDone = 10010,

        /// <summary>关闭培育管理</summary>
        CloseCultivateManager = 10011,
    }
}
