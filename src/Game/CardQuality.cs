/*
 * Numeric values rise with rarity, from N = 0 to SP = 5, so tiers compare as integers.
 */
namespace Game
{
    /// <summary>
    /// 随机池的品质分组，从低到高
    /// </summary>
    public enum CardQuality
    {
        N,
        R,
        SR,
        SSR,
        UR,
        SP
    }
}
