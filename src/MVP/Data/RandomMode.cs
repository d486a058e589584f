namespace MVP.Data
{
    /// <summary>
    /// 目标属性的选择方式
    /// </summary>
    public enum RandomMode
    {
        RandomEqual, // 等概率
        CurrentHighValue, // 当前值越高越易选中
        CurrentLowValue, // 当前值越低越易选中
        BaseHighValue, // 基础值越高越易选中
        BaseLowValue // 基础值越低越易选中
    }
}
