/*
 * A 2x3 affine transform that maps a point in a rect to 0..1 coordinates rotated about the rect's
 * centre.
 */
using Unity.Mathematics;
using UnityEngine;

namespace Coffee.UIEffects
{
    public struct Matrix2x3
    {
        public float m00;
        public float m01;
        public float m02;
        public float m10;
        public float m11;
        public float m12;

        /// <summary>
        /// Example, unrotated (cos 1, sin 0) with x from 10 to 30: m00 is 1/20 and m02 is -0.5, so
        /// x 20 maps to 0.5, the centre.
        /// </summary>
        public Matrix2x3(Rect rect, float cos, float sin)
        {
            var px = -rect.xMin / rect.width - 0.5f;
            var py = -rect.yMin / rect.height - 0.5f;
            m00 = cos / rect.width;
            m01 = -sin / rect.height;
            m02 = px * cos - py * sin + 0.5f;
            m10 = sin / rect.width;
            m11 = cos / rect.height;
            m12 = px * sin + py * cos + 0.5f;
        }

        public static Vector2 operator*(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }
}
