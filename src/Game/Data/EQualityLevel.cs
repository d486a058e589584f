/*
 * S is 0 and D is 4, so a smaller value means a higher quality.
 */
namespace Game.Data
{
    /// <summary>
    /// 植物品质等级，从高到低
    /// </summary>
    public enum EQualityLevel
    {
        S,
        A,
        B,
        C,
        D
    }
}
