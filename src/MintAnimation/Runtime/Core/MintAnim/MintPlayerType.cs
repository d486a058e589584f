/*
 * Selects which player MintPlayerMix.InitAnim builds. The explicit values keep the meaning of
 * already serialized steps fixed.
 */
namespace MintAnimation.Runtime.Core.MintAnim
{
    public enum MintPlayerType
    {
        None         = 0,
        Position     = 1,
        Rotation     = 2,
        Scale        = 3,
        Euler        = 4,
        GraphicColor = 5,
        GraphicAlpha = 6,
        SizeDelta    = 7,
        AnchoredPos  = 8,
        RendererColor= 9,
    }
}
