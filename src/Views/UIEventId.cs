namespace Views
{
    /// <summary>
    /// 界面事件码
    /// </summary>
    public static class UIEventId
    {
        /// <summary>
        /// 道具提示，第一通道（参数：文本）
        /// </summary>
        public const int OpenPropTip = 10000;

        /// <summary>
        /// 道具提示，第二通道（参数：文本）
        /// </summary>
        public const int OpenPropTip2 = 10003;

        /// <summary>
        /// 按带符号的数额增减金币
        /// </summary>
        public const int AddGoldUI = 10004;

        public const int AddScreenSpinEffect = 10005;

        /// <summary>
        /// 金币已变化，刷新显示
        /// </summary>
        public const int RefreshHubPanel = 100001;
    }
}
