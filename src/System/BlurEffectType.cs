/*
 * Camera effect flags: Blur (1) and Gray (2) combine into 3.
 */
namespace System
{
    /// <summary>
    /// 相机模糊效果，可组合
    /// </summary>
    [Flags]
    public enum BlurEffectType
    {
        Blur = 1,
        Gray = 2
    }
}
