/*
 * Values start at 1, so a zero-initialized field matches no named level.
 */
namespace Game
{
    /// <summary>
    /// 震动强度（小、中、大），均大于0
    /// </summary>
    public enum VibratorScale
    {
        Normal = 1,
        MediumLevel = 2,
        HeavyLevel = 3
    }
}
