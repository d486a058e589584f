namespace MintAnimation.Core
{
    /// <summary>
    /// Tween类型  会有不同的优先级
    /// </summary>
    public enum TweenType
    {
        /// <summary>
        /// Explicit values give a priority order.
        /// </summary>
        Ui = 0,
        Game = 1,
        Scene = 2,
        Other = 3,
    }
}
