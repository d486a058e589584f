/*
 * Configuration for a crop node type, with a check on whether a growth value allows the node to be
 * created.
 */
using System;
using System.Collections.Generic;
using Framework.Utils.Extend;
using Game.User;
using UnityEngine;

namespace Game.CropSystem
{
    [Serializable]
    public class CropConfigUnitData
    {
        public int Id;
        public ECropNodeType Type;
        [HideInInspector]
        public string ImagePath;
        public Vector2 ImgPivot;
        public List<Vector2> Positions;
        public EGrowthValueType GrowthValueType;
        public Vector2 CreateRange;

        
        /// <summary>
        /// Reads the growth value of GrowthValueType and tests it against the half-open range [x,
        /// y): for (10, 20), 10 passes and 20 fails. Each bound is skipped when
        /// NumberExtend.Compare matches it with -1.
        /// </summary>
        public bool IsValidGrowth(GrowthValue growthValue)
        {
            var value = growthValue.GetValueWithType(GrowthValueType);
            bool isValid = true;
            if (!NumberExtend.Compare(CreateRange.x, -1,float.Epsilon) && value < CreateRange.x)
            {
                isValid = false;
            }

            if (!NumberExtend.Compare(CreateRange.y, -1,float.Epsilon) && value >= CreateRange.y)
            {
                isValid = false;
            }

            return isValid;
        }
    }
}
