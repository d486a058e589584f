/*
 * Groups named integer constants for primitive vibration effects, so callers can pass a name in
 * place of a bare number.
 */
namespace Script.Core.Utils.Vibration
{
    public class VibratorEffectType
    {
        public const int PRIMITIVE_CLICK = 1;
        public const int PRIMITIVE_LOW_TICK = 8;
        public const int PRIMITIVE_QUICK_FALL = 6;
        public const int PRIMITIVE_QUICK_RISE = 4;
        public const int PRIMITIVE_SLOW_RISE = 5;
        public const int PRIMITIVE_SPIN = 3;
        public const int PRIMITIVE_THUD = 2;
        public const int PRIMITIVE_TICK = 7;
    }
}
