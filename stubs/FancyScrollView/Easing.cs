// Stand-in for EasingCore (bundled with FancyScrollView): the ease of the scroller's animated scroll; the code names no curve, so the scroll is linear.
namespace EasingCore
{
    public enum Ease
    {
        Linear
    }
}
