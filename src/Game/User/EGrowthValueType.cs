/*
 * Flag values are powers of two, so Growth | Health is 6.
 */
using System;

namespace Game.User
{
    /// <summary>
    /// 生长属性的选择，可组合（组合时取平均）
    /// </summary>
    [Flags]
    public enum EGrowthValueType
    {
        None = 0,
        Maturity = 1,
        Growth = 2,
        Health = 4
    }
}
