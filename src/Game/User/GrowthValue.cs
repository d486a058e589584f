/*
 * Holds a plant's three growth readings and reads them by type, averaging whichever readings a
 * combined flag value names, optionally with random jitter.
 */
using System;
using UnityEngine;
using System.RandomPool;

namespace Game.User
{
    [Serializable]
    public struct GrowthValue
    {
        public float Maturity;
        public float Growth;
        public float Health;
        
        public float GetValueWithType(EGrowthValueType valueType)
        {
            switch (valueType)
            {
                case EGrowthValueType.None:
                    return 0f;
                case EGrowthValueType.Maturity:
                    return Maturity;
                case EGrowthValueType.Growth:
                    return Growth;
                case EGrowthValueType.Health:
                    return Health;
                // A combined value averages the fields whose flags it has, so Maturity and Health
                // at 0.4 and 0.8 give 0.6; a value naming none of the three gives 0.
                default:
                    float total = 0;
                    int count = 0;
                    if (valueType.HasFlag(EGrowthValueType.Maturity))
                    {
                        total += Maturity;
                        count++;
                    }

                    if (valueType.HasFlag(EGrowthValueType.Growth))
                    {
                        total += Growth;
                        count++;
                    }

                    if (valueType.HasFlag(EGrowthValueType.Health))
                    {
                        total += Health;
                        count++;
                    }

                    return count <= 0 ? 0 : total / count;
            }
        }

        /// <summary>
        /// Scales the reading by one plus RandomFloat(-offset, offset) and clamps it to 0..1. So
        /// 0.6 with the default offset lands between 0.525 and 0.675 while the draw stays in that
        /// range.
        /// </summary>
        public float GetRandomValueWithType(EGrowthValueType valueType, float offset = 0.125f)
        {
            return Math.Clamp((GetValueWithType(valueType) * (1f + RandomUtils.RandomFloat(-offset, offset))),
                0f, 1f);
        }
        
        public override string ToString()
        {
            return $"(成熟度: {Maturity}, 生长值: {Growth}, 健康值: {Health})";
        }
    }
}
