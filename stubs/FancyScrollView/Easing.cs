// Stand-in for EasingCore (bundled with FancyScrollView): the ease curves the scroller's animated scroll uses.
namespace EasingCore
{
    public enum Ease
    {
        Linear,
        InOutQuad,
        OutCubic
    }

    public delegate float EasingFunction(float t);

    public static class Easing
    {
        public static EasingFunction Get(Ease type) => type switch
        {
            Ease.InOutQuad => t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t),
            Ease.OutCubic => t => 1f - (1f - t) * (1f - t) * (1f - t),
            _ => t => t
        };
    }
}
