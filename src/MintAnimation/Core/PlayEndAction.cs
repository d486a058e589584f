/*
 * Lists what may happen when playback ends; None is the default.
 */
namespace MintAnimation.Core
{
    /// <summary>
    /// 播放结束的动作
    /// </summary>
    public enum PlayEndAction
    {
        None,
        Disable,
        Destroy,
        DestroyAnimation,
    }
}
