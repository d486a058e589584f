/*
 * Names the easing curves a tween can pick from, each with a fixed integer from 0 to 31. The
 * explicit numbers keep stored values tied to the same curve even if members are reordered.
 */
namespace MintAnimation.Core
{
    public enum MintEaseMethod
    {
        /// <summary>
        /// Linear is 0, so it is what an unset field of this type holds.
        /// </summary>
        Linear = 0,
        Spring = 1,
        InBack = 2,
        OutBack = 3,
        InOutBack = 4,
        InQuad = 5,
        OutQuad = 6,
        InOutQuad = 7,
        InCubic = 8,
        OutCubic = 9,
        InOutCubic = 10,
        InQuart = 11,
        OutQuart = 12,
        InOutQuart = 13,
        InQuint = 14,
        OutQuint = 15,
        InOutQuint = 16,
        InSine = 17,
        OutSine = 18,
        InOutSine = 19,
        InExpo = 20,
        OutExpo = 21,
        InOutExpo = 22,
        InCirc = 23,
        OutCirc = 24,
        InOutCirc = 25,
        InBounce = 26,
        OutBounce = 27,
        InOutBounce = 28,
        InElastic = 29,
        OutElastic = 30,
        InOutElastic = 31,
    }
}
