namespace Game.Component
{
    /// <summary>
    /// 双面卡牌显示哪一面；Break 为背面（默认），Fore 为正面
    /// </summary>
    public enum E_DoubleCardState
    {
        None = -1,
        Break = 0,
        Fore = 1
    }
}
